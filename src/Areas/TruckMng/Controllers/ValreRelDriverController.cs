/*
 * Backs a driver-relation grid and edit form, and the attachment files kept for each record. Every
 * record query passes the session user id and the cookie user and org codes to ValreRelDriverDAL
 * along with the client's filter. Record writes go through ModelObjectDB with the operation type
 * set on the model. Attachments are handled separately: UploadFile writes the file to disk and
 * hands its path and fileGid to the DAL, SaveFile stores a list of file records under bsno, and
 * GetFileList and DeleteUploadFile read and remove them. Every action answers with a JSON string
 * carrying a success flag and a message.
 */
using CalbeRo.Areas.TruckMng.DAL.ValreRelDriver;
using CalbeRo.Areas.TruckMng.Models;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelDriverController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// The DAL returns the whole filtered, sorted list and paging is done in memory, so
        /// totalProperty is the full count rather than the page size. With 45 rows, start=20 and
        /// limit=20 return rows 21 to 40 with totalProperty 45, and start=40 returns the last 5.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<ValreRelDriver> modes = ValreRelDriverDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(this.Request), CookieConfig.GetCookie_OrgCode(this.Request), sort);
            IEnumerable<ValreRelDriver> result = modes.Skip<ValreRelDriver>(start).Take<ValreRelDriver>(limit);

            string data = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalProperty = modes.Count, root = result.ToList() });
            ContentResult content = new ContentResult { Content = data };

            return content;
        }


        /// <summary>
        /// Only handle "edit" queries the DAL, and it takes the first match. Any other handle, or
        /// an edit whose condition matches nothing, returns a blank model with success true, which
        /// the form treats as a new record.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            ValreRelDriver data = null;
            if (handle == "edit")
            {
                List<ValreRelDriver> modes = ValreRelDriverDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(this.Request), CookieConfig.GetCookie_OrgCode(this.Request), null);
                if (modes.Count > 0)
                    data = modes[0];
            }
            if (data == null)
            {
                //新增的情况
                data = new ValreRelDriver();
            }
            string result = JsonConvert.Serialize(new { success = true, msg = "查询成功", root = data });
            ContentResult content = new ContentResult { Content = result };

            return content;
        }


        //保存数据
        public ContentResult Save(string opstatus, string data)
        {
            // Save picks the operation from opstatus, saves through ModelObjectDB, and then reads
            // the stored row back so the client can refresh from it.
            JsonResponse response = new JsonResponse();
            ValreRelDriver payment = JsonConvert.Deserialize<ValreRelDriver>(data);
            // Only "add" assigns a new GID and stamps the org code from the cookie. "edit" keeps
            // the GID sent by the client, and any other value, including null, is treated as a
            // delete.
            if (opstatus == "add")
            {
                payment.DbOperationType = DbOperationType.AddNew;
                payment.GID = Guid.NewGuid().ToString();
                payment.OrgCode = CookieConfig.GetCookie_OrgCode(this.Request);

            }
            else if (opstatus == "edit")
            {
                payment.DbOperationType = DbOperationType.Update;
            }
            else
            {
                payment.DbOperationType = DbOperationType.Delete;
            }
            //保存数据到数据库
            ModelObjectDB mobject = new ModelObjectDB();
            DBResult dbResult = mobject.Save(payment, "");

            //返回结果
            response.Success = dbResult.Success;
            response.Message = dbResult.Message;
            // Single quotes in the GID are doubled so the value stays inside one quoted literal in
            // the filter string. A null GID becomes the filter GID=''.
            response.Data = ValreRelDriverDAL.GetData("GID='" + (payment.GID ?? "").Replace("'", "''") + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(this.Request), CookieConfig.GetCookie_OrgCode(this.Request));//返回保存的数据，之后跟新
            string result = JsonConvert.Serialize(response);
            ContentResult content = new ContentResult { Content = result };

            return content;
        }
        //删除
        public ContentResult Delete(string data)
        {
            JsonResponse response = new JsonResponse();
            ValreRelDriver paymentinfo = JsonConvert.Deserialize<ValreRelDriver>(data);
            ModelObjectDB mobject = new ModelObjectDB();
            // Deletion relies on the key values already present in the deserialized model. The
            // empty array is passed as the second argument.
            DBResult dbResult = mobject.Delete(paymentinfo, new string[0]);

            response.Success = dbResult.Success;
            response.Message = dbResult.Message;
            string result = JsonConvert.Serialize(response);
            ContentResult content = new ContentResult { Content = result };

            return content;
        }
        /// <summary>
        /// 获取文件图片信息列表
        /// </summary>
        /// <param name="PID"></param>
        /// <returns></returns>
        public ContentResult GetFileList(string PID)
        {
            // The filter uses the same quote doubling, and a null PID becomes PID=''.
            var dateList = ValreRelDriverDAL.GetUpLoadFileList("PID='" + (PID ?? "").Replace("'", "''") + "'");
            string result = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalProperty = dateList.Count, root = dateList.ToList() });
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 保存上传的文件
        /// </summary>
        /// <param name="bsno"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public ContentResult SaveFile(string bsno, string body)
        {
            // Starting at 0 means a body that deserializes to null reports the "not updated"
            // failure without calling the DAL.
            int result = 0;
            List<MsUpLoadFile> upLoadFileList = JsonConvert.Deserialize<List<MsUpLoadFile>>(body);
            DBResult Msg = new DBResult();

            //保存数据到数据库
            if (upLoadFileList != null)
            {
                result = ValreRelDriverDAL.SaveFileList(upLoadFileList, bsno);
            }

            // The DAL's status codes map as follows: 1 is success, 0 is nothing updated, -1 is an
            // exception, and -2 is an exception after which the transaction was rolled back. Any
            // other code leaves Msg as newly constructed.
            if (result == 1)
            {
                Msg.Success = true;
                Msg.Message = "更新成功！";
            }
            else if (result == 0)
            {
                Msg.Success = false;
                Msg.Message = "出现错误,未更新！";
            }
            else if (result == -1)
            {
                Msg.Success = false;
                Msg.Message = "有异常,插入失败！";
            }
            else if (result == -2)
            {
                Msg.Success = false;
                Msg.Message = "插入异常,事务已回滚成功！";
            }
            //返回结果
            JsonResponse response = new JsonResponse()
            {
                Success = Msg.Success,
                Message = Msg.Message
            };
            string d = JsonConvert.Serialize(response);
            return new ContentResult { Content = d };
        }
        //附件上传
        [HttpPost]
        public ContentResult UploadFile()
        {
            JsonResponse response = new JsonResponse() { Success = false, Message = "" };
            // Exactly one file must be posted; zero files or several files are both rejected.
            if (!(Request.Files.Count == 1))
            {
                response.Success = false;
                response.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
            // The count check does not guarantee that the single file was posted under the
            // "LoadImage" key, so the null check below still matters.
            HttpPostedFileBase file = Request.Files["LoadImage"];
            string fileGid = Request.Form["fileGid"];
            if (file == null)
            {
                response.Success = false;
                response.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }

            // The relative path is resolved against the current request's virtual directory. The
            // folder is created on first use.
            string serverpath = Server.MapPath("../../UploadFiles/MsDriver");
            if (!Directory.Exists(serverpath))
            {
                Directory.CreateDirectory(serverpath);
            }
            int fileSize = file.ContentLength;
            string fileName = Path.GetFileName(file.FileName);
            string userCode = CookieConfig.GetCookie_UserCode(this.Request);
            // The stored name is the user code, a 17-digit timestamp down to milliseconds, and the
            // original file name. For user "A1" uploading "x.jpg", that gives "A1" followed by 17
            // digits and then "x.jpg" inside the MsDriver folder.
            string newFileName = serverpath + "\\" + userCode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
            // A file already at that exact name is removed so SaveAs writes a fresh copy.
            if (System.IO.File.Exists(newFileName))
            {
                System.IO.File.Delete(newFileName);
            }
            file.SaveAs(newFileName);
            // Existence is rechecked after saving before the DAL is told about the file.
            if (!System.IO.File.Exists(newFileName))
            {
                response.Success = false;
                response.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
            else
            {
                try
                {
                    string msg = string.Empty;
                    // The full server path is passed together with the fileGid from the form. On a
                    // false return, the DAL's own message is sent back to the client.
                    bool bres = ValreRelDriverDAL.UpdateFileData(this.Request, newFileName, fileGid, out msg);
                    if (!bres)
                    {
                        response.Success = false;
                        response.Message = msg;
                        return new ContentResult { Content = JsonConvert.Serialize(response) };
                    }
                    // This success reply uses lowercase success, msg and data keys, with data
                    // holding the server path, instead of the JsonResponse shape used by the
                    // failure replies.
                    string result = JsonConvert.Serialize(new { success = true, msg = "上传成功！", data = newFileName });
                    return new ContentResult { Content = result };
                }
                catch (Exception)
                {
                    response.Success = false;
                    response.Message = "上传文件出错，请确认文件正确性";
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }
            }
        }
        /// <summary>
        /// 执行附件删除
        /// </summary>
        /// <returns></returns>
        public ContentResult DeleteUploadFile(string data)
        {
            // An empty or null fileGid skips the DAL call, leaving result at 0, so the reply is
            // "not deleted".
            int result = 0;
            string fileGid = data;
            DBResult Msg = new DBResult();

            //从数据库删除附件
            if (!string.IsNullOrEmpty(fileGid))
            {
                result = ValreRelDriverDAL.DeleteUploadFile(fileGid);
            }
            // These codes follow the same scheme as SaveFile: 1 success, 0 nothing deleted, -1
            // exception, -2 rolled back. Any other value leaves Msg as constructed.
            if (result == 1)
            {
                Msg.Success = true;
                Msg.Message = "删除成功！";
            }
            else if (result == 0)
            {
                Msg.Success = false;
                Msg.Message = "出现错误,未删除！";
            }
            else if (result == -1)
            {
                Msg.Success = false;
                Msg.Message = "有异常,删除失败！";
            }
            else if (result == -2)
            {
                Msg.Success = false;
                Msg.Message = "删除异常,事务已回滚成功！";
            }
            //返回结果
            JsonResponse response = new JsonResponse()
            {
                Success = Msg.Success,
                Message = Msg.Message
            };
            string d = JsonConvert.Serialize(response);
            return new ContentResult { Content = d };
        }
    }
}
