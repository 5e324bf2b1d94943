/*
 * Web endpoints for sea-export operations: bills of lading, customs declarations, fees, and EDI
 * files. Bill data moves between the page's JSON and MsOpSeaeDAL, and ModelObjectDB saves or
 * deletes the bill header. The batch endpoints take a comma-separated list of business numbers,
 * turn it into a SQL IN list, load the matching records, and ask a DAL check method for an error
 * message. Generation or upload happens only when that message is empty. Every action reads the
 * user id, display name and company id from Session and always answers with serialized JSON in a
 * ContentResult.
 */
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.DAL.MsCodeFtpSet;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.FtpSet;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsOpSeaeController : Controller
    {
        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. A null value comes back as null, so callers that chain Replace onto the
        /// result throw on null input.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 操作提单管理数据
        /// <summary>
        /// 获取提单数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillData(string handle, string condition)
        {
            // Stays null for any handle other than "edit", which routes every other call to the
            // blank-bill branch below.
            MsOpSeaeBill msData = null;
            if (handle == "edit")
            {
                msData = MsOpSeaeDAL.GetBillData(SqlCondition.Checked(condition));
            }
            // Reached when the handle is not "edit" or the lookup found nothing; the page then
            // gets a new bill with only INPUTBY filled from the session's display name.
            if (msData == null)
            {
                msData = new MsOpSeaeBill();
                msData.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            }
            // success is true on both paths, so the page can tell a new bill from a loaded one
            // only by the data itself.
            string strJsonData = JsonConvert.Serialize(new { success = true, message = "查询成功", data = msData });
            var result = new ContentResult()
            {
                Content = strJsonData
            };
            return result;
        }

        /// <summary>
        /// 保存提单数据
        /// </summary>
        /// <param name="opstatus">操作状态</param>
        /// <param name="data">Form数据</param>
        /// <param name="body">Grid数据</param>
        /// <returns></returns>
        public ContentResult BillSave(string opstatus, string data, string body)
        {
            // data carries the bill header form and body carries the detail grid rows; the two are
            // saved in separate steps below.
            var postdata = JsonConvert.Deserialize<MsOpSeaeBill>(data);
            var griddata = JsonConvert.Deserialize<List<MsOpSeaeDetail>>(body);
            // Any opstatus other than "add" or "edit" falls through to Delete, so a missing or
            // mistyped value removes the bill.
            if (opstatus == "add")
            {
                postdata.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                // A new bill gets its AS_ID here, before the save, because the same id links the
                // detail rows saved afterwards.
                postdata.AS_ID = Guid.NewGuid().ToString();
                postdata.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                postdata.DbOperationType = DbOperationType.Update;
                postdata.ModelUIStatus = "E";
            }
            else
            {
                postdata.DbOperationType = DbOperationType.Delete;
            }
            // The form posts cleared date fields as empty strings; turning them into null keeps an
            // empty string from being written into a date column.
            if (postdata.ETA == "") postdata.ETA = null;
            if (postdata.ETD == "") postdata.ETD = null;
            if (postdata.ISSUEDATE == "") postdata.ISSUEDATE = null;
            if (postdata.CLOSINGDATE == "") postdata.CLOSINGDATE = null;

            ModelObjectDB modelDB = new ModelObjectDB();
            // Captured before Save so the same key drives the detail save and the reload below,
            // whatever Save does to the model.
            string id = postdata.AS_ID;
            DBResult result = modelDB.Save(postdata);
            // Detail rows are written only after the header save succeeds; when it fails, the
            // header's result is returned and the grid is not touched.
            if (result.Success)
            {
                result = MsOpSeaeDAL.SaveBillDetail(id, griddata, Convert.ToString(Session["USERID"]).ToString());
            }
            // The bill is read back by AS_ID whatever the outcome, so the page gets the stored
            // state along with the success flag and message.
            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message, Data = MsOpSeaeDAL.GetBillData("AS_ID='" + EscapeSql(id) + "'") };
            var content_result = new ContentResult()
            {
                Content = JsonConvert.Serialize(response)
            };
            return content_result;
        }
        #region  删除提单数据
        /// <summary>
        /// Deletes a bill header through ModelObjectDB and then its detail rows by AS_ID.
        /// </summary>
        public ContentResult BillDelete(string data)
        {
            var postdata = JsonConvert.Deserialize<MsOpSeaeBill>(data);
            ModelObjectDB modelDB = new ModelObjectDB();
            string id = postdata.AS_ID;
            DBResult result = modelDB.Delete(postdata);
            // Details are removed only when the header delete succeeded. DeleteDetail's own result
            // is not checked, so the response reflects the header delete alone.
            if (result.Success)
            {
                MsOpSeaeDAL.DeleteDetail(id);
            }
            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
            var content_result = new ContentResult()
            {
                Content = JsonConvert.Serialize(response)
            };
            return content_result;
        }
        #endregion
        /// <summary>
        /// 生成应收费用
        /// </summary>
        /// <param name="bsnos"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public ContentResult CreateAfrList(string bsnos, string type)
        {
            // Fee generation is left entirely to the DAL, which gets the raw bsnos list, the type
            // and the session context; its DBResult is serialized as is.
            DBResult Result = MsOpSeaeDAL.CreateAfrList(bsnos, type, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string strJsonData = JsonConvert.Serialize(Result);
            var result = new ContentResult()
            {
                Content = strJsonData
            };
            return result;
        }
        #region 生成报关单
        /// <summary>
        /// 生成报关单
        /// </summary>
        public ContentResult CreateCustomList(string bsnos, string type)
        {
            // Turns "A,B" into "A','B", so the query below reads BSNO IN ('A','B'); quotes inside
            // each number are doubled before the commas are replaced.
            bsnos = EscapeSql(bsnos).Replace(",", "','");
            // The two trailing nulls are passed to GetDataList as is; the list holds only the
            // operations whose BSNO matched.
            List<MsOpSeae> ListInfo = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),null,null);
            DBResult Result = new DBResult();
            string msg = "";
            if (type == "ZT")//指定拼箱主票，不能注一个订舱单同时弄几个拼箱主票才报关
                MsOpSeaeDAL.IsCreateCustom(ListInfo, type);
            if (msg == "")
            {
                Result = MsOpSeaeDAL.CreateCustomList(ListInfo, type, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            }
            else
            {
                Result.Success = false;
                Result.Message = msg;
            }
            string strJsonData = JsonConvert.Serialize(Result);
            var result = new ContentResult()
            {
                Content = strJsonData
            };
            return result;
        }
        #endregion

        #endregion
        #region 操作分票数据
        #region 生成报关单
        /// <summary>
        /// Builds customs declarations from split bills. bsnos holds bill AS_IDs and bsno is the
        /// business number of the operation they belong to.
        /// </summary>
        public ContentResult CreateCustomListFen(string bsnos, string type, string bsno)
        {
            bsnos = EscapeSql(bsnos).Replace(",", "','");
            // Unlike CreateCustomList, this selects bill records by AS_ID, not operations by BSNO.
            List<MsOpSeaeBill> ListInfo = MsOpSeaeDAL.GetBillList("AS_ID IN ('" + bsnos + "')",null);
            MsOpSeae BillInfo = MsOpSeaeDAL.GetData("BSNO='" + EscapeSql(bsno) + "'");
            DBResult Result = new DBResult();
            // An empty message means the bills passed validation for this type; any other text is
            // returned to the page as the failure reason, and nothing is generated.
            string msg = MsOpSeaeDAL.IsCreateCustombill(BillInfo, ListInfo, type);
            if (msg == "")
            {
                Result = MsOpSeaeDAL.CreateCustomListBill(BillInfo, ListInfo, type, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            }
            else
            {
                Result.Success = false;
                Result.Message = msg;
            }
            string strJsonData = JsonConvert.Serialize(Result);
            var result = new ContentResult()
            {
                Content = strJsonData
            };
            return result;
        }
        #endregion

        #region 生成应付费用
        /// <summary>
        /// Creates fees for selected split bills. It loads the same inputs as CreateCustomListFen
        /// but runs no validation before calling the DAL.
        /// </summary>
        public ContentResult CreateAfrListFen(string bsnos, string type, string bsno)
        {
            bsnos = EscapeSql(bsnos).Replace(",", "','");
            List<MsOpSeaeBill> ListInfo = MsOpSeaeDAL.GetBillList("AS_ID IN ('" + bsnos + "')", null);
            MsOpSeae BillInfo = MsOpSeaeDAL.GetData("BSNO='" + EscapeSql(bsno) + "'");
            DBResult Result = new DBResult();
            Result = MsOpSeaeDAL.CreateAfrListBill(BillInfo, ListInfo, type, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string strJsonData = JsonConvert.Serialize(Result);
            var result = new ContentResult()
            {
                Content = strJsonData
            };
            return result;
        }
        #endregion
        #endregion

        #region 正式EDI数据
        #region 导入正式EDI
        [HttpPost]
        public ContentResult ImportEdi()
        {
            JsonResponse jsonResult = new JsonResponse { Success = false, Message = "" };
            // Exactly one uploaded file is accepted; zero or several files get the "please choose
            // a file" reply.
            if (Request.Files.Count == 1)
            {
                // The file must be posted under the form field name "file"; any other name yields
                // null and the unknown-error reply.
                HttpPostedFileBase hpFile = Request.Files["file"];
                if (hpFile != null)
                {
                    string path = Server.MapPath("../../UploadFiles/Edi");
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    int fileSize = hpFile.ContentLength;
                    string fileName = Path.GetFileName(hpFile.FileName);
                    string CookieUserCode = CookieConfig.GetCookie_UserCode(Request);
                    // The stored name is the user code from the cookie, then a timestamp formatted
                    // yyyyMMddHHmmssfff down to milliseconds, then the original file name. For
                    // user code U1 and file a.txt this gives U1 plus the 17 digits plus a.txt, so
                    // uploads of the same file by different users or at different moments do not
                    // overwrite each other.
                    string filePath = path + @"\" + CookieUserCode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
                    // Clears a file that already has this exact name, which can only happen for
                    // the same user, same millisecond and same file name.
                    if (System.IO.File.Exists(filePath))
                    {
                        System.IO.File.Delete(filePath);
                    }
                    // SaveAs runs outside the try block, so a failure while writing the file is
                    // not turned into the EDI error reply below.
                    hpFile.SaveAs(filePath);

                    try
                    {
                        // The DAL reads and imports the saved file; its result becomes the reply
                        // as is.
                        DBResult result = MsOpSeaeDAL.ImportEdiList(filePath, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
                        jsonResult = new JsonResponse { Success = result.Success, Message = result.Message };
                        return new ContentResult() { Content = JsonConvert.Serialize(jsonResult) };
                    }
                    catch (Exception)
                    {
                        jsonResult = new JsonResponse { Success = false, Message = "读取EDI文件出错，请确认文件正确性" };
                        return new ContentResult() { Content = JsonConvert.Serialize(jsonResult) };
                    }
                }
                else
                {
                    jsonResult.Success = false;
                    jsonResult.Message = "上传文件发生未知错误，请重新上传";
                    return new ContentResult() { Content = JsonConvert.Serialize(jsonResult) };
                }
            }
            else
            {
                jsonResult.Success = false;
                jsonResult.Message = "请选择上传的文件";
                return new ContentResult() { Content = JsonConvert.Serialize(jsonResult) };
            }
        }
        #endregion

        #region 创建EDI文件
        /// <summary>
        /// Validates the selected operations, writes an EDI file of the given type under
        /// EDIFiles/SeaeEdi, uploads it by FTP and logs the send. filetype, filerole and the other
        /// arguments are passed through to the DAL check and generator methods.
        /// </summary>
        public ContentResult CreateEDIList(string bsnos, string mblno, string type, string filetype, string filerole, int isbill, int isnoctn, string portload, string portdischarge, string recerverop)
        {
            bsnos = EscapeSql(bsnos).Replace(",", "','");
            List<MsOpSeae> ListInfo = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),null,null);
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Builds the list the EDI file is generated from: each selected operation followed
            // right away by its split bills.
            List<MsOpSeae> NewListInfo = new List<MsOpSeae>();
            foreach (MsOpSeae Item in ListInfo)
            {
                NewListInfo.Add(Item);
                // Only consolidated master bills pull in their splits. Other operations are copied
                // into the new list unchanged.
                if (Item.BLTYPE == "拼箱主票")
                {
                    // Selects records whose MASTERNO is this master's BSNO, leaving out the master
                    // itself, whose MASTERNO equals its own BSNO.
                    List<MsOpSeae> FenListInfo1 = MsOpSeaeDAL.GetFenList(" MASTERNO<>BSNO AND MASTERNO='" + Item.BSNO + "'", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),null);
                    if (FenListInfo1.Count > 0)
                    {
                        foreach (MsOpSeae FenItem in FenListInfo1)
                        {
                            NewListInfo.Add(FenItem);
                        }
                    }
                }
            }
            DBResult Result = new DBResult();
            string msg = "";
            // YML files other than type B are checked as INTTR messages with the carrier fixed to
            // YML, and only against the selected operations. Every other case checks the expanded
            // list, splits included.
            if (type == "YML" && filetype != "B")
            {
                msg = MsOpSeaeDAL.IsCreateINTTR(ListInfo, filetype, filerole, isbill, "YML");
            }
            else
                msg = MsOpSeaeDAL.IsCreateEdi(NewListInfo, type, filetype, filerole);

            if (msg == "")
            {
                string EDIName = "";
                // YDEDISF has no FTP entry of its own and uses the settings stored under YDEDI;
                // every other type looks up an entry named after itself.
                if (type == "YDEDISF")
                    EDIName = "YDEDI";
                else
                    EDIName = type;

                CodeFtpSet CodeFtpSetModel = MsCodeFtpSetDAL.GetData("EDINAME='" + EscapeSql(EDIName) + "'", Convert.ToString(Session["COMPANYID"]));
                string FileName = "";
                // Picks the generator. YML type B uses CreateEdiYM, any other YML file uses
                // CreateEdiYMSI, and all other EDI types use the general CreateEdi, which also
                // takes the no-container flag, ports and receiver.
                if (type == "YML")
                {
                    if (filetype == "B")
                        FileName = MsOpSeaeDAL.CreateEdiYM(NewListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filetype, filerole, CodeFtpSetModel, type, isbill);
                    else
                        FileName = MsOpSeaeDAL.CreateEdiYMSI(NewListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, CodeFtpSetModel, isbill,filetype);
                }
                else
                    FileName = MsOpSeaeDAL.CreateEdi(NewListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, CodeFtpSetModel, type, isbill, isnoctn, portload, portdischarge, recerverop,filetype);
                // The file has already been written by this point. A missing or empty server
                // address only stops the upload and the log entry, and the reply tells the user to
                // set up FTP.
                if (CodeFtpSetModel.SERVERIP != "" && CodeFtpSetModel.SERVERIP != null)
                {
                    // The reply's success and message come from the FTP upload.
                    Result = MsOpSeaeDAL.FtpFile(FileName, CodeFtpSetModel);

                    string LiFileName = Path.GetFileName(FileName);
                    // The log gets the bsnos list as escaped above, the EDI type and file type, an
                    // empty carrier, the server, and the file's relative download path.
                    MsOpSeaeDAL.InsertEdiLog(bsnos, type, filetype, "", CodeFtpSetModel.SERVERIP, LiFileName, "../../EDIFiles/SeaeEdi/" + LiFileName, Convert.ToString(Session["SHOWNAME"]));
                }
                else
                {
                    Result.Success = false;
                    Result.Message = "FTP参数没有设置,请先设置FTP参数!";
                }
            }
            else
            {
                Result.Success = false;
                Result.Message = msg;
            }
            JsonResponse jsonResult = new JsonResponse { Success = Result.Success, Message = Result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }
        /// <summary>
        /// Same validation, split expansion and file generation as CreateEDIList, but nothing is
        /// uploaded. It returns the relative download path in Data and the file name in Message so
        /// the page can offer the file for download.
        /// </summary>
        public ContentResult SaveEDIList(string bsnos, string mblno, string type, string filetype, string filerole, int isbill, int isnoctn, string portload, string portdischarge, string receiverop)
        {
            bsnos = EscapeSql(bsnos).Replace(",", "','");
            List<MsOpSeae> ListInfo = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),null,null);
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            List<MsOpSeae> NewListInfo = new List<MsOpSeae>();
            foreach (MsOpSeae Item in ListInfo)
            {
                NewListInfo.Add(Item);
                if (Item.BLTYPE == "拼箱主票")
                {
                    List<MsOpSeae> FenListInfo1 = MsOpSeaeDAL.GetFenList(" MASTERNO<>BSNO AND MASTERNO='" + Item.BSNO + "'", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),null);
                    if (FenListInfo1.Count > 0)
                    {
                        foreach (MsOpSeae FenItem in FenListInfo1)
                        {
                            NewListInfo.Add(FenItem);
                        }
                    }
                }
            }

            DBResult Result = new DBResult();
            string msg = "";
            if (type == "YML" && filetype != "B")
            {
                msg = MsOpSeaeDAL.IsCreateINTTR(ListInfo, filetype, filerole, isbill, "YML");
            }
            else
                msg = MsOpSeaeDAL.IsCreateEdi(NewListInfo, type, filetype, filerole);

            if (msg == "")
            {
                // Here the FTP settings are looked up by type as given. YDEDISF is not mapped to
                // YDEDI as it is in CreateEDIList.
                CodeFtpSet CodeFtpSetModel = MsCodeFtpSetDAL.GetData("EDINAME='" + EscapeSql(type) + "'", Convert.ToString(Session["COMPANYID"]));
                // YML files other than type B take their settings from the YMLSI entry, replacing
                // the lookup just made.
                if (type == "YML" && filetype != "B")
                {
                    CodeFtpSetModel = MsCodeFtpSetDAL.GetData("EDINAME='YMLSI'", Convert.ToString(Session["COMPANYID"]));
                }
                string FileName = "";
                if (type == "YML")
                {
                    if (filetype == "B")
                        FileName = MsOpSeaeDAL.CreateEdiYM(NewListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filetype, filerole, CodeFtpSetModel, type, isbill);
                    else
                        FileName = MsOpSeaeDAL.CreateEdiYMSI(NewListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, CodeFtpSetModel, isbill,filetype);
                }
                else
                    FileName = MsOpSeaeDAL.CreateEdi(NewListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, CodeFtpSetModel, type, isbill, isnoctn, portload, portdischarge, receiverop,filetype);
                // The generator's return value is reduced to the bare file name. The download path
                // below assumes the file lies directly in the EDIFiles/SeaeEdi folder created
                // above.
                FileName = Path.GetFileName(FileName);
                Result.Data = "../../EDIFiles/SeaeEdi/" + FileName;
                Result.Success = true;
                Result.Message = FileName;
            }
            else
            {
                Result.Success = false;
                Result.Message = msg;
            }
            JsonResponse jsonResult = new JsonResponse { Success = Result.Success, Message = Result.Message, Data = Result.Data };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }
        #endregion

        #region 创建INTTR文件
        /// <summary>
        /// Sends INTTRA messages for the selected operations without adding their split bills.
        /// Filetype V produces a VGM file; any other filetype produces a booking or shipping
        /// instruction. The file is uploaded by FTP and the send is logged with the carrier.
        /// </summary>
        public ContentResult CreateINTTRList(string bsnos, string mblno, string filetype, string filerole, int isbill, string carrier,int IsNADFW,string tbNADFWID,string tbNADFW)
        {
            bsnos = EscapeSql(bsnos).Replace(",", "','");
            List<MsOpSeae> ListInfo = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),null,null);
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            DBResult Result = new DBResult();
            // The VGM branch uses its own check, IsCreateVGM, and its own FTP entry, INTTRAVGM.
            // Its generator takes fixed defaults: 0 and empty strings for the parameters this form
            // does not supply.
            if (filetype == "V")
            {
                string msg = MsOpSeaeDAL.IsCreateVGM(ListInfo, "INTTRAVGM", filetype, filerole);
                if (msg == "")
                {
                    CodeFtpSet CodeFtpSetModel = MsCodeFtpSetDAL.GetData("EDINAME='INTTRAVGM'", Convert.ToString(Session["COMPANYID"]));
                    string FileName = "";
                    FileName = MsOpSeaeDAL.CreateVGM(ListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, CodeFtpSetModel, "INTTRAVGM", isbill, 0, carrier,"","",filetype,"","","","","");
                    if (CodeFtpSetModel.SERVERIP != "" && CodeFtpSetModel.SERVERIP != null)
                    {
                        Result = MsOpSeaeDAL.FtpFile(FileName, CodeFtpSetModel);
                        string LiFileName = Path.GetFileName(FileName);
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "INTTRAVGM", filetype, carrier, CodeFtpSetModel.SERVERIP, LiFileName, "../../EDIFiles/SeaeEdi/" + LiFileName, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        Result.Success = false;
                        Result.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else
                {
                    Result.Success = false;
                    Result.Message = msg;
                }
            }
            else
            {
                // Non-VGM files are checked with the carrier and the NADFW flag, id and text from
                // the form. The same values then go to the booking generator.
                string msg = MsOpSeaeDAL.IsCreateINTTR(ListInfo, filetype, filerole, isbill, carrier, IsNADFW, tbNADFWID, tbNADFW);
                if (msg == "")
                {
                    // Both non-VGM file kinds share the FTP entry named INTTR.
                    CodeFtpSet CodeFtpSetModel = MsCodeFtpSetDAL.GetData("EDINAME='INTTR'", Convert.ToString(Session["COMPANYID"]));
                    string FileName = "";
                    // Filetype E selects the shipping-instruction generator, which takes no NADFW
                    // values. Every other non-V filetype goes to CreateEdiINTTR.
                    if (filetype == "E")
                        FileName = MsOpSeaeDAL.CreateEdiINTTRSI(ListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, CodeFtpSetModel, isbill, carrier,filetype);
                    else
                        FileName = MsOpSeaeDAL.CreateEdiINTTR(ListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, CodeFtpSetModel, isbill, carrier,filetype,IsNADFW,tbNADFWID,tbNADFW);
                    // As in CreateEDIList, the file is written before this check, and a missing
                    // server address skips only the upload and the log entry.
                    if (CodeFtpSetModel.SERVERIP != "" && CodeFtpSetModel.SERVERIP != null)
                    {
                        Result = MsOpSeaeDAL.FtpFile(FileName, CodeFtpSetModel);
                        string LiFileName = Path.GetFileName(FileName);

                        MsOpSeaeDAL.InsertEdiLog(bsnos, "INTTR", filetype, carrier, CodeFtpSetModel.SERVERIP, LiFileName, "../../EDIFiles/SeaeEdi/" + LiFileName, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        Result.Success = false;
                        Result.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else
                {
                    Result.Success = false;
                    Result.Message = msg;
                }
            }

            JsonResponse jsonResult = new JsonResponse { Success = Result.Success, Message = Result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }
        /// <summary>
        /// Download-only twin of CreateINTTRList. It runs the same checks and generators but skips
        /// the FTP upload and the log, and returns the file's relative path in Data and its name in
        /// Message.
        /// </summary>
        public ContentResult SaveINTTRList(string bsnos, string mblno, string filetype, string filerole, int isbill, string carrier,int IsNADFW,string tbNADFWID,string tbNADFW)
        {
            bsnos = EscapeSql(bsnos).Replace(",", "','");
            List<MsOpSeae> ListInfo = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),null,null);
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            DBResult Result = new DBResult();
            if (filetype == "V")
            {
                string msg = MsOpSeaeDAL.IsCreateVGM(ListInfo, "INTTRAVGM", filetype, filerole);
                if (msg == "")
                {
                    CodeFtpSet CodeFtpSetModel = MsCodeFtpSetDAL.GetData("EDINAME='INTTRAVGM'", Convert.ToString(Session["COMPANYID"]));
                    // Only the VGM branch requires both the sender and receiver codes in the
                    // INTTRAVGM entry; when either is an empty string, no file is generated and
                    // the user is asked to set up EDI parameters.
                    if (CodeFtpSetModel.SENDCODE == "" || CodeFtpSetModel.RECEIVECODE == "")
                    {
                        Result.Success = false;
                        Result.Message = "EDI参数没有设置,请先设置EDI参数!";
                    }
                    else
                    {
                        string FileName = "";
                        FileName = MsOpSeaeDAL.CreateVGM(ListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, CodeFtpSetModel, "INTTRAVGM", isbill, 0, carrier,"","",filetype,"", "", "", "", "");
                        FileName = Path.GetFileName(FileName);
                        Result.Data = "../../EDIFiles/SeaeEdi/" + FileName;
                        Result.Success = true;
                        Result.Message = FileName;
                    }
                }
                else
                {
                    Result.Success = false;
                    Result.Message = msg;
                }
            }
            else
            {
                string msg = MsOpSeaeDAL.IsCreateINTTR(ListInfo, filetype, filerole, isbill, carrier, IsNADFW, tbNADFWID, tbNADFW);
                if (msg == "")
                {
                    // The INTTR settings are passed to the generator without the sender and
                    // receiver check used in the VGM branch above.
                    CodeFtpSet CodeFtpSetModel = MsCodeFtpSetDAL.GetData("EDINAME='INTTR'", Convert.ToString(Session["COMPANYID"]));
                    string FileName = "";
                    if (filetype == "E")
                        FileName = MsOpSeaeDAL.CreateEdiINTTRSI(ListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, CodeFtpSetModel, isbill, carrier,filetype);
                    else
                        FileName = MsOpSeaeDAL.CreateEdiINTTR(ListInfo, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, CodeFtpSetModel, isbill, carrier, filetype, IsNADFW, tbNADFWID, tbNADFW);
                    FileName = Path.GetFileName(FileName);
                    Result.Data = "../../EDIFiles/SeaeEdi/" + FileName;
                    Result.Success = true;
                    Result.Message = FileName;
                }
                else
                {
                    Result.Success = false;
                    Result.Message = msg;
                }
            }
            // Data is set only on success; on failure it keeps whatever the new DBResult held when
            // it was created.
            JsonResponse jsonResult = new JsonResponse { Success = Result.Success, Message = Result.Message, Data = Result.Data };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }
        #endregion
        #endregion
    }
}
