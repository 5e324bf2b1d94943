/*
 * Handles the browser calls for EDI header records and their container and cargo detail rows. It
 * lists, loads, saves and deletes those records, then builds EDI files from them. Each file is
 * either uploaded over FTP, posted to a web endpoint, or left in a folder under EDIFiles for
 * download. Apart from the four view actions, every action reads the user and company from Session
 * and returns a ContentResult whose body is JSON with Success and Message, plus Data or paging
 * fields where needed. The file actions share one order of steps: deserialize the headers, make
 * sure the output folder exists, run a DAL check that returns an empty string when the records may
 * go, look up per-company transfer settings by EDI name, build and transfer the file, and only
 * then write a status text back onto the records. SqlEscape doubles single quotes in values that
 * are spliced into SQL condition strings.
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using CalbeRo;
using CalbeRo.MvcShipping;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.DAL.MsCodeFtpSet;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.FtpSet;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.MsOpSeaeEdi;
using MsOpSeaeEdiDAL = CalbeRo.MvcShipping.DAL.MsOpSeaeEdiDAL;
using MsOpSeaeDAL = CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using MsBaseInfoDAL = CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using System.Data;
using System.Data.OleDb;
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using HcUtility.Core;
using System.Xml.Xsl;
using System.Xml.Schema;
namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Controller for the EDI record pages. Its data actions return hand-serialized JSON text in a
    /// ContentResult rather than a JsonResult, so the client has to parse the body itself.
    /// </summary>
    [JsonRequestBehavior]
    public class MsOpSeaeEdiController : Controller
    {
        /// <summary>
        /// 委托单处理列表页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            // Renders the default view with no model attached.
            return View();
        }

        /// <summary>
        /// 委托单处理填写页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }
        /// <summary>
        /// 自定义编制EDI列表页面
        /// </summary>
        /// <returns></returns>
        public ActionResult CustomIndex()
        {
            // Renders the custom EDI list view with no model attached.
            return View();
        }

        /// <summary>
        /// 自定义编制EDI修改页面
        /// </summary>
        /// <returns></returns>
        public ActionResult CustomEdit()
        {
            return View();
        }
        #region 主单列表查询
        /// <summary>
        /// 主单查询
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Filters by the checked condition together with the session user id, display name and
            // company, ordered by sort. A missing session value reaches the DAL as an empty
            // string, because Convert.ToString turns null into "". The whole matching list is
            // fetched, and paging happens in memory below.
            var list = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);

            // In-memory paging: with start=20 and limit=10 the response holds items 21 to 30. A
            // start past the end gives an empty page rather than an error.
            var entityList = list.Skip(start).Take(limit);
            // total is the count of the full list, not of the page, so the grid can size its
            // pager.
            string result = JsonConvert.Serialize(new { Success = true, Message = "查询成功", total = list.Count, data = entityList.ToList() });
            return new ContentResult { Content = result };
        }
        #endregion

        #region 主单列表查询(字符串)
        /// <summary>
        /// 主单查询(字符串)
        /// </summary>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataListStr(string sort, string condition)
        {
            // Same filtering as GetDataList but with no paging: every matching row is returned and
            // no total field is sent.
            var list = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.GetDataListStr(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string result = JsonConvert.Serialize(new { Success = true, Message = "查询成功", data = list});
            return new ContentResult { Content = result };
        }
        #endregion

        #region 表头
        /// <summary>
        /// 主单查询详细
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsOpSeaeEdi entity = null;
            // Only handle "edit" loads an existing record. Any other value, or an edit whose
            // condition matches nothing so that GetData returns null, falls through to a blank
            // record.
            if (handle == "edit")
            {
                entity = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.GetData(SqlCondition.Checked(condition));      //修改查询
            }
            if (entity == null)
            {
                // A blank record gets only INPUTBY, taken from the session display name, so the
                // form shows who is entering it.
                entity = new MsOpSeaeEdi();
                entity.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            }
            // Success is always true here, even when an edit lookup found nothing and a blank
            // record was returned instead.
            string result = JsonConvert.Serialize(new { Success = true, Message = "查询成功", data = entity });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 集装箱数据列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBodyList(string condition)
        {
            // Container rows for the header picked by condition. The list is not paged, so total
            // equals the number of rows sent.
            var list = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.GetBodyList(SqlCondition.Checked(condition));
            string result = JsonConvert.Serialize(new { Success = true, Message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 货物数据列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetCargoList(string condition)
        {
            // Cargo rows for the header picked by condition, returned whole with their count in
            // the same shape as GetBodyList.
            var list = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.GetCargoList(SqlCondition.Checked(condition));
            string result = JsonConvert.Serialize(new { Success = true, Message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = result };
        }
        #endregion

        #region 保存
        /// <summary>
        /// 保存方法
        /// </summary>
        /// <param name="opstatus">add:新增,edit:变更</param>
        /// <param name="data">表头数据</param>
        /// <param name="data2">表头数据</param>
        /// <param name="body">集装箱数据</param>
        /// <param name="cargobody">货物数据</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string data2, string body, string cargobody)
        {
            // The header form arrives as two JSON objects. Every '}' in data becomes ',' and every
            // '{' in data2 is dropped, which splices them into one object: {"A":1} and {"B":2}
            // become {"A":1,"B":2}. The splice only works when neither part holds a brace inside a
            // value or a nested object.
            var entity = JsonConvert.Deserialize<MsOpSeaeEdi>(data.Replace("}", ",") + data2.Replace("{", ""));
            // Container and cargo rows are deserialized separately here and are passed to
            // SaveDetail together once the header is stored.
            var list = JsonConvert.Deserialize<List<MsOpSeaeEdiCtn>>(body);
            var cargolist = JsonConvert.Deserialize<List<MsOpSeaeEdiCtnDetail>>(cargobody);
            bool flag = true;
            string czcountry = "";
            // A record with no company, whether empty or null, is assigned the session company.
            if (entity.CORPID == "" || entity.CORPID == null)
            {
                entity.CORPID = Convert.ToString(Session["COMPANYID"]);
            }

            //顺序不能变
            if (opstatus == "add")
            {
                // On add, INPUTBY and INPUTDATE come from the server and override anything posted.
                // INPUTDATE is a short date string formatted in the server's current culture.
                entity.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                entity.INPUTDATE = DateTime.Now.ToShortDateString();
                entity.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                // Edit marks an update and sets ModelUIStatus to E, and ModelObjectDB.Save
                // receives both with the entity.
                entity.DbOperationType = DbOperationType.Update;
                entity.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than add or edit, including null, is treated as a delete of
                // the posted record.
                entity.DbOperationType = DbOperationType.Delete;
            }
            // Empty ETA and ETD strings from the form are set to null before the record is saved.
            if (entity.ETA == "") entity.ETA = null;
            if (entity.ETD == "") entity.ETD = null;
            // Vessel, port and destination names pass through DelPortCn, and its result replaces
            // the posted value before saving.
            entity.VESSEL = MsBaseInfoDAL.MsBaseInfoDAL.DelPortCn(entity.VESSEL);
            entity.PORTLOAD = MsBaseInfoDAL.MsBaseInfoDAL.DelPortCn(entity.PORTLOAD);
            entity.PORTDISCHARGE = MsBaseInfoDAL.MsBaseInfoDAL.DelPortCn(entity.PORTDISCHARGE);
            entity.PORTDISCHARGE = MsBaseInfoDAL.MsBaseInfoDAL.DelPortCn(entity.PORTDISCHARGE);
            entity.DESTINATION = MsBaseInfoDAL.MsBaseInfoDAL.DelPortCn(entity.DESTINATION);
            // MFNO is captured here so the record can be read back by it after the save.
            string MFNO = entity.MFNO;

            
            if (flag)
            {
                ModelObjectDB dbTool = new ModelObjectDB();
                // The header is saved first. Container and cargo rows are written only if that
                // save succeeds, so a failed header save leaves the details untouched and returns
                // its own message.
                DBResult result = dbTool.Save(entity, "");
                // When the header save succeeds, result is replaced by SaveDetail's result. A
                // failure in the details is then what the caller sees, even though the header is
                // already stored.
                if (result.Success)
                {
                    //保存明细.
                    result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.SaveDetail(entity, list, cargolist);
                }
                //返回.
                var response = new JsonResponse()
                {
                    Success = result.Success,
                    Message = result.Message,
                    Data = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.GetData("MFNO='" + SqlEscape(MFNO) + "'")
                };
                // Data in the response is the record read back by MFNO after the save, not the
                // entity that was posted, so the page receives the stored values.
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
            else
            {
                var response = new JsonResponse()
                {
                    Success = false,
                    Message = czcountry + "重复,不允许保存！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
        }
        #endregion

        #region 明细删除
        /// <summary>
        /// 明细删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DeleteDetail(string data)
        {
            //反序列化.
            var entity = JsonConvert.Deserialize<MsOpSeaeEdiCtn>(data);
            // DeleteDetail2 removes the single container row described by the posted JSON, and its
            // DBResult is passed back unchanged.
            DBResult re = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.DeleteDetail2(entity);
            var response = new JsonResponse()
            {
                Success = re.Success,
                Message = re.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 明细删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DeleteDetailCargo(string data)
        {
            //反序列化.
            var entity = JsonConvert.Deserialize<MsOpSeaeEdiCtnDetail>(data);
            // Removes one cargo row. As with container rows, success and message come straight
            // from the DAL.
            DBResult re = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.DeleteDetailCargo(entity);
            var response = new JsonResponse()
            {
                Success = re.Success,
                Message = re.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }


        #endregion

        #region 删除
        /// <summary>
        /// 删除方法
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            //反序列化.
            var entity = JsonConvert.Deserialize<MsOpSeaeEdi>(data);
            ModelObjectDB dbTool = new ModelObjectDB();
            // The header is deleted first, and its detail rows are removed only when that
            // succeeds. DeleteDetail's outcome is not checked or returned, so the response
            // reflects only the header delete.
            DBResult result = dbTool.Delete(entity);
            if (result.Success)
            {
                //删除明细.
                MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.DeleteDetail(entity);
            }
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 批量删除方法
        /// </summary>
        /// <param name="bsnos"></param>
        /// <returns></returns>
        public ContentResult DeletePiLiang(string bsnos)
        {
            // bsnos goes to the DAL exactly as received. How it is split and matched is left to
            // DeletePiLiang.
            DBResult result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.DeletePiLiang(bsnos);
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        #region AFR发送
        /// <summary>
        /// AFR发送
        /// </summary>
        /// <returns></returns>
        public ContentResult AFRSendData(string data,string data2, string mblno)
        {
            // Uses the same two-part header merge as Save. The single record is wrapped in a list
            // because the AFR DAL methods all take lists.
            var entity = JsonConvert.Deserialize<MsOpSeaeEdi>(data.Replace("}", ",") + data2.Replace("{", ""));
            List<MsOpSeaeEdi> list = new List<MsOpSeaeEdi>();
            list.Add(entity);
            // The output folder is resolved relative to the request path and created the first
            // time it is needed, so the generated file has a folder to be written into.
            string path = Server.MapPath("../../EDIFiles/AFR");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            // IsCreateAFR returns an empty string when the records may be sent and otherwise the
            // text to show the user. The empty second argument selects the plain AFR check, while
            // the EF actions pass EFAFR.
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateAFR(list, "");


            if (infoStr == "")
            {
                // CreateXmlStr writes the AFR file into path using the session user code and
                // mblno, and returns the physical path that FtpFile then uploads.
                string phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateXmlStr(list, Convert.ToString(Session["USERCODE"]), path, mblno);
                // Transfer settings are read per company from the row named AFR. An empty or null
                // SERVERIP stops the upload, but the file has already been written by then.
                CodeFtpSet entity1 = MsCodeFtpSetDAL.GetData("EDINAME='AFR'", Convert.ToString(Session["COMPANYID"]));
                if (entity1.SERVERIP != "" && entity1.SERVERIP != null)
                    result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.FtpFile(phyPath, entity1);
                else
                {
                    result.Success = false;
                    result.Message = "FTP参数没有设置,请先设置FTP参数!";
                }
                // Records are marked sent only after a successful upload. A failed upload leaves
                // their status as it was and returns FtpFile's message.
                if (result.Success)
                {
                    MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(list, "已发送");
                }
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// AFR发送
        /// </summary>
        /// <returns></returns>
        public ContentResult AFRSend(string headData, string mblno)
        {
            // Batch form of AFRSendData: the headers arrive as a JSON array, are checked together,
            // go into one file and are marked together.
            var headList = JsonConvert.Deserialize<List<MsOpSeaeEdi>>(headData);           

            string path = Server.MapPath("../../EDIFiles/AFR");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            // A single problem record blocks the whole batch, because the check covers the full
            // list and any non-empty text aborts before a file is built.
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateAFR(headList, "");


            if (infoStr == "")
            {
                // Every record in headList goes into the one file that CreateXmlStr returns.
                string phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateXmlStr(headList, Convert.ToString(Session["USERCODE"]), path, mblno);
                CodeFtpSet entity = MsCodeFtpSetDAL.GetData("EDINAME='AFR'", Convert.ToString(Session["COMPANYID"]));
                if (entity.SERVERIP != "" && entity.SERVERIP != null)
                    result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.FtpFile(phyPath, entity);
                else
                {
                    result.Success = false;
                    result.Message = "FTP参数没有设置,请先设置FTP参数!";
                }
                if (result.Success)
                {
                    MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(headList, "已发送");
                }
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// AFR发送
        /// </summary>
        /// <returns></returns>
        public ContentResult AFRSaveFile(string headData, string mblno)
        {
            // Builds the same AFR file as AFRSend but never uploads it. The caller receives the
            // file name in Message and a relative link in Data for download.
            var headList = JsonConvert.Deserialize<List<MsOpSeaeEdi>>(headData);

            string path = Server.MapPath("../../EDIFiles/AFR");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateAFR(headList, "");

            string phyPath;
            if (infoStr == "")
            {
                phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateXmlStr(headList, Convert.ToString(Session["USERCODE"]), path, mblno);

                // Only the file name is kept, so the response carries a relative URL under
                // EDIFiles/AFR instead of the server's physical path.
                phyPath = Path.GetFileName(phyPath);
                // Success here is the return value of UpSendStatus, so the call reports failure if
                // the status update fails, even though the file was written.
                result.Success = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(headList, "已保存文件");
                result.Data = "../../EDIFiles/AFR/" + phyPath;
                result.Message = phyPath;

            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// AFREF发送
        /// </summary>
        /// <returns></returns>
        public ContentResult AFREFSend(string headData, string mblno)
        {
            // Sends AFR through the EF route: the EF-specific checks, the EFAFR settings and a
            // different file builder.
            var headList = JsonConvert.Deserialize<List<MsOpSeaeEdi>>(headData);

            string path = Server.MapPath("../../EDIFiles/AFR");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            // EFAFR picks the EF-specific rules inside IsCreateAFR.
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateAFR(headList, "EFAFR");
            if(infoStr == "")
            {
                CodeFtpSet entity = MsCodeFtpSetDAL.GetData("EDINAME='EFAFR'", Convert.ToString(Session["COMPANYID"]));
                // Each missing setting appends its own note to infoStr, so the user sees every gap
                // in one message; with SERVERIP and RECEIVECODE both empty, both notes appear
                // inside the parentheses added below. Only empty strings are caught here, not
                // null.
                if (entity.SERVERIP == "") infoStr += " FTP服务地址没有设置;";
                if (entity.USERNAME == "") infoStr += " FTP服务地址用户名没有设置;";
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.SENDCOMPANYCODE == "") infoStr += " 发送方公司代码没有设置;";
                if (entity.SENDSUBCOMPANYCODE == "") infoStr += " 发送方分公司代码没有设置;";
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.RECEIVECODE == "") infoStr += " 接收方代码没有设置;";

                if (infoStr == "")
                {
                    // CreateEFXmlStr receives the settings entity whose sender and receiver codes
                    // were just checked, and the resulting file is uploaded with FtpFile.
                    string phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateEFXmlStr(headList, Convert.ToString(Session["USERCODE"]), path, mblno, entity);
                    result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.FtpFile(phyPath, entity);
                }
                else
                {
                    result.Success = false;
                    result.Message = "FTP参数没有设置,请先设置FTP参数!(" + infoStr + ")";
                }
                if (result.Success)
                {
                    MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(headList, "已发送");
                    // For each MASTER record, the house records returned by GetHouse are marked
                    // sent as well, so the whole group shows the same status after one send.
                    foreach (MsOpSeaeEdi model in headList)
                    {
                        if (model.PACKINGTYPE == "MASTER")
                        {
                            List<MsOpSeaeEdi> houseModelList = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.GetHouse(model);
                            MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(houseModelList, "已发送");
                        }
                    }
                }
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message 
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// AFREFSender
        /// </summary>
        /// <returns></returns>
        public ContentResult AFREFWEBSend(string headData, string mblno)
        {
            // Same EF AFR flow as AFREFSend, but the file is posted through EFWEBPOST instead of
            // FTP.
            var headList = JsonConvert.Deserialize<List<MsOpSeaeEdi>>(headData);

            string path = Server.MapPath("../../EDIFiles/AFR");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateAFR(headList, "EFAFR");
            if (infoStr == "")
            {
                CodeFtpSet entity = MsCodeFtpSetDAL.GetData("EDINAME='EFAFR'", Convert.ToString(Session["COMPANYID"]));
                // The FTP address and user name are not required on this route, so only the sender
                // and receiver codes are checked.
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.SENDCOMPANYCODE == "") infoStr += " 发送方公司代码没有设置;";
                if (entity.SENDSUBCOMPANYCODE == "") infoStr += " 发送方分公司代码没有设置;";
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.RECEIVECODE == "") infoStr += " 接收方代码没有设置;";
                if (infoStr == "")
                {
                    string phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateEFXmlStr(headList, Convert.ToString(Session["USERCODE"]), path, mblno, entity);
                    // EFWEBPOST takes the file path, the configured USERNAME in upper case and a
                    // constant key string. USERNAME must be non-null here, or ToUpper throws.
                    result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.EFWEBPOST(phyPath, entity.USERNAME.ToUpper(), "EF_WEB_KEY_PLACEHOLDER");
                }
                else
                {
                    result.Success = false;
                    // Missing codes are reported as EDI parameters rather than FTP parameters,
                    // matching this web route.
                    result.Message = "EDI参数没有设置,请先设置EDI参数!(" + infoStr + ")";
                }
                if (result.Success)
                {
                    MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(headList, "已发送");
                    foreach (MsOpSeaeEdi model in headList)
                    {
                        // House records under a MASTER record are marked sent only after a
                        // successful post, the same as in AFREFSend.
                        if (model.PACKINGTYPE == "MASTER")
                        {
                            List<MsOpSeaeEdi> houseModelList = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.GetHouse(model);
                            MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(houseModelList, "已发送");
                        }
                    }
                }
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }


        /// <summary>
        /// AFREFSender
        /// </summary>
        /// <returns></returns>
        public ContentResult AFREFSaveFile(string headData, string mblno)
        {
            // Writes the EF AFR file without sending it and returns its name and a relative link.
            var headList = JsonConvert.Deserialize<List<MsOpSeaeEdi>>(headData);

            string path = Server.MapPath("../../EDIFiles/AFR");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateAFR(headList, "EFAFR");
            if (infoStr == "")
            {
                CodeFtpSet entity = MsCodeFtpSetDAL.GetData("EDINAME='EFAFR'", Convert.ToString(Session["COMPANYID"]));
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.SENDCOMPANYCODE == "") infoStr += " 发送方公司代码没有设置;";
                if (entity.SENDSUBCOMPANYCODE == "") infoStr += " 发送方分公司代码没有设置;";
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.RECEIVECODE == "") infoStr += " 接收方代码没有设置;";
                if (infoStr == "")
                {
                    string phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateEFXmlStr(headList, Convert.ToString(Session["USERCODE"]), path, mblno, entity);


                    phyPath = Path.GetFileName(phyPath);
                    // Success comes from the status update of the listed records. The house-record
                    // updates in the loop below do not change it.
                    result.Success = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(headList, "已保存文件");
                    result.Data = "../../EDIFiles/AFR/" + phyPath;
                    result.Message = phyPath;
                    // House records of every MASTER record get the saved-file status too, so the
                    // group stays consistent with the master.
                    foreach (MsOpSeaeEdi model in headList)
                    {
                        if (model.PACKINGTYPE == "MASTER")
                        {
                            List<MsOpSeaeEdi> houseModelList = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.GetHouse(model);
                            MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(houseModelList, "已保存文件");
                        }
                    }
                }
                else
                {
                    result.Success = false;
                    result.Message = "FTP参数没有设置,请先设置FTP参数!(" + infoStr + ")";
                }
                
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// AMSEFSender
        /// </summary>
        /// <returns></returns>
        public ContentResult AMSEFSend(string headData, string mblno)
        {
            // AMS counterpart of AFREFSend. The file must pass schema validation before it is
            // uploaded.
            var headList = JsonConvert.Deserialize<List<MsOpSeaeEdi>>(headData);

            string path = Server.MapPath("../../EDIFiles/AFR");
            // The schema file EFT-GSF.xsd is resolved next to the EDIFiles output folders and used
            // to check every generated AMS file.
            string xsd = Server.MapPath("../../EDIFiles/EFT-GSF.xsd");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            // IsCreateAMS with EFAMS runs the AMS checks, and the transfer settings are read from
            // the EFAMS row.
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateAMS(headList, "EFAMS");
            if (infoStr == "")
            {
                CodeFtpSet entity = MsCodeFtpSetDAL.GetData("EDINAME='EFAMS'", Convert.ToString(Session["COMPANYID"]));
                if (entity.SERVERIP == "") infoStr += " FTP服务地址没有设置;";
                if (entity.USERNAME == "") infoStr += " FTP服务地址用户名没有设置;";
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.SENDCOMPANYCODE == "") infoStr += " 发送方公司代码没有设置;";
                if (entity.SENDSUBCOMPANYCODE == "") infoStr += " 发送方分公司代码没有设置;";
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.RECEIVECODE == "") infoStr += " 接收方代码没有设置;";
                if (infoStr == "")
                {
                    // CreateEFAMSXmlStr writes the AMS file and returns its physical path, which
                    // is validated before any transfer.
                    string phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateEFAMSXmlStr(headList, Convert.ToString(Session["USERCODE"]), path, mblno, entity);
                    // XmlValidationByXsd returns an empty string when the file matches the schema.
                    // Any other text is wrapped into the error message and nothing is uploaded,
                    // although the file stays on disk.
                    string validationStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.XmlValidationByXsd(phyPath, xsd, null);
                    if (validationStr == "")
                    {
                        result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.FtpFile(phyPath, entity);
                    }
                    else
                    {
                        result.Success = false;
                        result.Message = "验证错误!(" + validationStr + ")";
                    }
                }
                else
                {
                    result.Success = false;
                    result.Message = "FTP参数没有设置完整,请先设置FTP参数!(" + infoStr + ")";
                }
                if (result.Success)
                {
                    // Only the listed records are marked sent. Unlike the EF AFR route, no house
                    // records are looked up here.
                    MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(headList, "已发送");
                }
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// AMSEFSender
        /// </summary>
        /// <returns></returns>
        public ContentResult AMSEFWEBSend(string headData, string mblno)
        {
            // Web-post version of AMSEFSend: the same checks and schema validation, with no FTP
            // address or user name required.
            var headList = JsonConvert.Deserialize<List<MsOpSeaeEdi>>(headData);

            string path = Server.MapPath("../../EDIFiles/AFR");
            string xsd = Server.MapPath("../../EDIFiles/EFT-GSF.xsd");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateAMS(headList, "EFAMS");

            if (infoStr == "")
            {
                CodeFtpSet entity = MsCodeFtpSetDAL.GetData("EDINAME='EFAMS'", Convert.ToString(Session["COMPANYID"]));
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.SENDCOMPANYCODE == "") infoStr += " 发送方公司代码没有设置;";
                if (entity.SENDSUBCOMPANYCODE == "") infoStr += " 发送方分公司代码没有设置;";
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.RECEIVECODE == "") infoStr += " 接收方代码没有设置;";

                if (infoStr == "")
                {
                    string phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateEFAMSXmlStr(headList, Convert.ToString(Session["USERCODE"]), path, mblno, entity);
                    string validationStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.XmlValidationByXsd(phyPath, xsd, null);
                    if (validationStr == "")
                    {
                        // A validated file is posted with EFWEBPOST, using the upper-cased
                        // USERNAME, which must not be null.
                        result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.EFWEBPOST(phyPath, entity.USERNAME.ToUpper(), "EF_WEB_KEY_PLACEHOLDER");
                    }
                    else
                    {
                        result.Success = false;
                        result.Message = "验证错误!(" + validationStr + ")";
                    }
                }
                else
                {
                    result.Success = false;
                    result.Message = "FTP参数没有设置完整,请先设置FTP参数!(" + infoStr + ")";
                }
                if (result.Success)
                {
                    MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(headList, "已发送");
                }
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        public ContentResult AMSEFSaveFile(string headData, string mblno)
        {
            // Writes and validates the AMS file without sending it. The file name and a relative
            // link are returned only if validation passes.
            var headList = JsonConvert.Deserialize<List<MsOpSeaeEdi>>(headData);

            string path = Server.MapPath("../../EDIFiles/AFR");
            string xsd = Server.MapPath("../../EDIFiles/EFT-GSF.xsd");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateAMS(headList, "EFAMS");
            string phyPath;
            if (infoStr == "")
            {
                CodeFtpSet entity = MsCodeFtpSetDAL.GetData("EDINAME='EFAMS'", Convert.ToString(Session["COMPANYID"]));
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.SENDCOMPANYCODE == "") infoStr += " 发送方公司代码没有设置;";
                if (entity.SENDSUBCOMPANYCODE == "") infoStr += " 发送方分公司代码没有设置;";
                if (entity.SENDCODE == "") infoStr += " 发送方代码没有设置;";
                if (entity.RECEIVECODE == "") infoStr += " 接收方代码没有设置;";

                if (infoStr == "")
                {
                    phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateEFAMSXmlStr(headList, Convert.ToString(Session["USERCODE"]), path, mblno, entity);
                    // phyPath now holds only the file name. The full path is rebuilt from the
                    // folder for the validation call below.
                    phyPath = Path.GetFileName(phyPath);
                    string validationStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.XmlValidationByXsd(path + "\\" + phyPath, xsd, null);
                    if (validationStr == "")
                    {
                        // The saved-file status is written only after the file passes validation,
                        // and Success reflects that update.
                        result.Success = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(headList, "已保存文件");
                        result.Data = "../../EDIFiles/AFR/" + phyPath;
                        result.Message = phyPath;
                        MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(headList, "已保存文件");
                    }
                    else
                    {
                        result.Success = false;
                        result.Message = "验证错误!(" + validationStr + ")";
                    }
                }
                else
                {
                    result.Success = false;
                    result.Message = "FTP参数没有设置,请先设置FTP参数!(" + infoStr + ")";
                }
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }



        /// <summary>
        /// CustomEdiSend
        /// </summary>
        /// <returns></returns>
        public ContentResult CustomEdiSend(string headData, string mblno,string type, string filerole)
        {
            // Custom EDI files go to their own folder. type names both the validation rules in
            // IsCreateCustomEdi and the settings row, and filerole is passed on to the file
            // builder.
            var headList = JsonConvert.Deserialize<List<MsOpSeaeEdi>>(headData);

            string path = Server.MapPath("../../EDIFiles/CustomEdi");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateCustomEdi(headList, type);
            if (infoStr == "")
            {
                // type is escaped before being spliced into the EDINAME condition, so a single
                // quote in it is doubled instead of ending the literal.
                CodeFtpSet entity = MsCodeFtpSetDAL.GetData("EDINAME='" + SqlEscape(type) + "'", Convert.ToString(Session["COMPANYID"]));
                // The settings are read before the file is built because CreateCustomEdi receives
                // them together with type, filerole and mblno. The returned physical path is what
                // gets uploaded.
                string phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateCustomEdi(headList, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, entity, type, 0, 0);
                // Upload happens only when SERVERIP is set. Otherwise the file is still written,
                // but the call reports missing FTP settings and the status stays as it was.
                if (entity.SERVERIP != "" && entity.SERVERIP != null) result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.FtpFile(phyPath, entity);
                else

                {
                    result.Success = false;
                    result.Message = "FTP参数没有设置,请先设置FTP参数!";
                }
                if (result.Success)
                {
                    MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(headList, "已发送");
                }
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        /// <summary>
        /// CustomEdiSenddata
        /// </summary>
        /// <returns></returns>
        public ContentResult CustomEdiSenddata(string data, string data2, string mblno, string type, string filerole)
        {
            // Single-record form of CustomEdiSend: the two header halves are merged as in Save,
            // and the record is wrapped in a list for the DAL.
            var entity = JsonConvert.Deserialize<MsOpSeaeEdi>(data.Replace("}", ",") + data2.Replace("{", ""));
            List<MsOpSeaeEdi> list = new List<MsOpSeaeEdi>();
            list.Add(entity);

            string path = Server.MapPath("../../EDIFiles/CustomEdi");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateCustomEdi(list, type);
            if (infoStr == "")
            {
                CodeFtpSet entity1 = MsCodeFtpSetDAL.GetData("EDINAME='" + SqlEscape(type) + "'", Convert.ToString(Session["COMPANYID"]));
                string phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateCustomEdi(list, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, entity1, type, 0, 0);
                // Upload and status marking follow the same rule as CustomEdiSend: a non-empty
                // SERVERIP is required, and the status is written only on success.
                if (entity1.SERVERIP != "" && entity1.SERVERIP != null) result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.FtpFile(phyPath, entity1);


                else
                {
                    result.Success = false;
                    result.Message = "FTP参数没有设置,请先设置FTP参数!";
                }
                if (result.Success)
                {
                    MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(list, "已发送");
                }
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        /// <summary>
        /// Writes the custom EDI file without uploading it, and returns its name and a relative
        /// link under EDIFiles/CustomEdi.
        /// </summary>
        public ContentResult CustomEdiSave(string headData, string mblno, string type, string filerole)
        {
            var headList = JsonConvert.Deserialize<List<MsOpSeaeEdi>>(headData);

            string path = Server.MapPath("../../EDIFiles/CustomEdi");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateCustomEdi(headList, type);
            if (infoStr == "")
            {
                CodeFtpSet entity = MsCodeFtpSetDAL.GetData("EDINAME='" + SqlEscape(type) + "'", Convert.ToString(Session["COMPANYID"]));
                string phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateCustomEdi(headList, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, entity, type, 0, 0);


                phyPath = Path.GetFileName(phyPath);
                // Success reflects the saved-file status update, not whether the file could be
                // built.
                result.Success = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.UpSendStatus(headList, "已保存文件");
                result.Data = "../../EDIFiles/CustomEdi/" + phyPath;
                result.Message = phyPath;
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        /// <summary>
        /// CustomEdiMail
        /// </summary>
        /// <param name="bsnos"></param>
        /// <returns></returns>
        public ContentResult CustomEdiMail(string bsnos, string dcarrier, int iscvessel, string remarks)
        {
            // Turns a comma list into quoted SQL items: "A,B" becomes A','B, and with the
            // surrounding quotes below the filter reads BSNO IN ('A','B'). Escaping comes first,
            // so quotes inside a value are doubled before the separators are added.
            bsnos = SqlEscape(bsnos).Replace(",", "','");
            // Records are loaded through MsOpSeaeDAL with the session user, display name and
            // company. Only the rows that query returns reach the generator.
            List<MsOpSeae> list = MsOpSeaeDAL.MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null,null);
            string path = Server.MapPath("../../EDIFiles/CustomEdi");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            //生成船代导入.
            CodeFtpSet entity = MsCodeFtpSetDAL.GetData("EDINAME=''", Convert.ToString(Session["COMPANYID"]));
            // CreateCustomList takes the records together with the session identity, company name,
            // dcarrier, iscvessel, settings and remarks. It returns the whole DBResult, whose
            // Success, Message and Data go to the client unchanged.
            result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateCustomList(list,Convert.ToString(Session["USERID"]),Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), path, Convert.ToString(Session["COMPANYNAME"]),dcarrier,iscvessel, entity, remarks);
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// CustomBillEdiMail
        /// </summary>
        /// <param name="bsnos"></param>
        /// <returns></returns>
        public ContentResult CustomBillEdiMail(string bsnos, string dcarrier, int iscvessel,string remarks)
        {
            bsnos = SqlEscape(bsnos).Replace(",", "','");
            // Bill records are matched on AS_ID rather than BSNO, using the same comma-to-IN
            // conversion.
            List<MsOpSeaeBill> list = MsOpSeaeDAL.MsOpSeaeDAL.GetBillList("AS_ID IN ('" + bsnos + "')",null);


            string path = Server.MapPath("../../EDIFiles/CustomEdi");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();
            //生成船代导入.
            CodeFtpSet entity = MsCodeFtpSetDAL.GetData("EDINAME=''", Convert.ToString(Session["COMPANYID"]));
            // CreateCustomListBill follows the same contract as CreateCustomList but works on bill
            // rows, and its DBResult is passed back as it is.
            result = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateCustomListBill(list, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), path, Convert.ToString(Session["COMPANYNAME"]), dcarrier, iscvessel, entity, remarks);
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// onExportManifest
        /// </summary>
        /// <param name="bsnos"></param>
        /// <returns></returns>
        public ContentResult onExportManifest(string bsnos,int FILEROLE)
        {
            // Same comma-to-IN conversion as in CustomEdiMail, applied to the BSNO values.
            bsnos = SqlEscape(bsnos).Replace(",", "','");
            List<MsOpSeae> list = MsOpSeaeDAL.MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null,null);
            // Exported manifests are written to the ExportManifest folder, which is created if it
            // is missing.
            string path = Server.MapPath("../../EDIFiles/ExportManifest");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();

            // The agency of the first record decides which export format is used for the whole
            // batch. At least one record must match bsnos, or list[0] throws.
            string ShipAgency = list[0].SHIPAGENCY.ToString();
            // This settings row is passed to both the export check and the file builder.
            CodeFtpSet entity1 = MsCodeFtpSetDAL.GetData("EDINAME='导出船代舱单'", Convert.ToString(Session["COMPANYID"]));
            if (entity1.SERVERIP == "" || entity1.SERVERIP == null)
            {
                result.Success = false;
                result.Message = "请先设置EDI参数!";
            }

            // An empty return from IsCreateExportManifest means the batch may be exported.
            // Otherwise its text becomes the error message.
            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateExportManifest(list, entity1, false);
            if (infoStr == "")
            {
                // The agency name is matched by substring against a fixed set of names, so any
                // agency text that contains one of them takes this branch and has a file built
                // here.
                if (ShipAgency.IndexOf("外代") > -1 || ShipAgency.IndexOf("联代") > -1 || ShipAgency.IndexOf("外运") > -1 || ShipAgency.IndexOf("振华") > -1 || ShipAgency.IndexOf("中创") > -1)
                {
                    string phyPath = "";
                    phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateExportManifestList(list, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), path, Convert.ToString(Session["COMPANYNAME"]), ShipAgency,FILEROLE,entity1);
                    // An empty path from CreateExportManifestList means no format produced a file,
                    // and the message listing the supported agencies is returned instead.
                    if (phyPath != "")
                    {
                        // Only the file name is returned in Message, and Data holds a relative
                        // link under EDIFiles/ExportManifest.
                        phyPath = Path.GetFileName(phyPath);

                        result.Data = "../../EDIFiles/ExportManifest/" + phyPath;

                        result.Success = true;

                        result.Message = phyPath;
                    }
                    else
                    {
                        result.Success = false;
                        result.Message = "无当前船代匹配的导出文件，<br />现有船代（外代、外运、联代、华港、中创、中远、海丰、振华、中通、青港物流）!";
                    }
                }
                else if (ShipAgency.IndexOf("中创") > -1 || ShipAgency.IndexOf("青港物流") > -1 || ShipAgency.IndexOf("海丰") > -1)
                {
                    result.Data = ShipAgency;
                    result.Success = true;
                    result.Message = "";
                }
                else
                {
                    result.Success = false;
                    result.Message = "无当前船代匹配的导出文件，<br />现有船代（外代、外运、联代、振华、中创、海丰、青港物流）!";
                }
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// onExportXmlManifest
        /// </summary>
        /// <param name="sBSNO"></param>
        /// <param name="strGIDs"></param>
        /// <param name="FILEROLE"></param>
        /// <returns></returns>
        public ContentResult onExportXmlManifest(string sBSNO, string strGIDs, int FILEROLE)
        {
            // The GIDs become a quoted IN list in the same way as bsnos elsewhere, while sBSNO is
            // a single escaped record number.
            strGIDs = SqlEscape(strGIDs).Replace(",", "','");
            List<MsOpSeae> list = MsOpSeaeDAL.MsOpSeaeDAL.GetDataList("bsno='" + SqlEscape(sBSNO) + "'", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),null,null);
            // The manifest summary rows chosen by GID are handed to the XML builder along with the
            // record.
            List<MsOpSeaeManifest> sumlist = MsOpSeaeDAL.MsOpSeaeDAL.GetManifestSumList("GID IN ('" + strGIDs + "')");
            string path = Server.MapPath("../../EDIFiles/ExportXmlManifest");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            DBResult result = new DBResult();

            // Settings are read from this company's row named HGYDT and passed to both the check
            // and the builder.
            CodeFtpSet entity1 = MsCodeFtpSetDAL.GetData("EDINAME='HGYDT'", Convert.ToString(Session["COMPANYID"]));
            if (entity1.SERVERIP == "" || entity1.SERVERIP == null)
            {
                result.Success = false;
                result.Message = "请先设置EDI参数!";
            }

            string infoStr = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.IsCreateExportManifest(list, entity1, false);
            if (infoStr == "")
            {
                string phyPath = "";
                // CreateExportXmlManifestList writes into the ExportXmlManifest folder and returns
                // the file path, or an empty string when it produced nothing.
                phyPath = MsOpSeaeEdiDAL.MsOpSeaeEdiDAL.CreateExportXmlManifestList(list, sumlist, FILEROLE, entity1, path);
                if (phyPath != "")
                {
                    // Only the file name goes back, as Message and inside the relative link in
                    // Data.
                    phyPath = Path.GetFileName(phyPath);

                    result.Data = "../../EDIFiles/ExportXmlManifest/" + phyPath;
                    result.Success = true;
                    result.Message = phyPath;
                }
                else
                {
                    result.Success = false;
                    result.Message = "无当前匹配的导出文件!";
                }
            }
            else
            {
                result.Success = false;
                result.Message = infoStr;
            }
            //返回.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlEscape(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal: O'Neil
            // becomes O''Neil. Null becomes an empty string, so the word null is never spliced
            // into a condition.
            return value == null ? "" : value.Replace("'", "''");
        }

    }
}
