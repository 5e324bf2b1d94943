/*
 * Handles requests for receipt records tied to a business number (BSNO) and passes each one to
 * MsOpReceiptDAL along with the user and company read from Session. Save, Delete, onSetRECEIPT and
 * DeleteUploadFile share one pattern: the DAL returns an integer code, which is turned into a JSON
 * success flag and message. 1 means success; 0, -1 and -2 each mean a different failure.
 * UploadFile resolves the target folder and keeps it under the MsOpFiles base, rejects blocked
 * extensions and saves the file under a stamped name. It then has the DAL record the file against
 * the BSNO.
 */
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.DAL;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsOpReceipt;
using System.Linq;
using System.Collections.Generic;
using System;
using System.IO;
using CalbeRo.MvcShipping.DAL.MsOpReceiptDAL;
using CalbeRo.MvcShipping.Helper;


namespace CalbeRo.MvcShipping.Controllers
{
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class MsOpReceiptController : Controller
    {
        /// <summary>
        /// The set compares without regard to case, so ".ASPX" matches ".aspx". UploadFile refuses
        /// any file whose extension is in this set.
        /// </summary>
        private static readonly HashSet<string> BlockedUploadExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".asp", ".aspx", ".asa", ".asax", ".ascx", ".ashx", ".asmx", ".axd", ".cdx", ".cer",
            ".cshtml", ".vbhtml", ".config", ".master", ".soap", ".rem", ".svc", ".xamlx",
            ".shtml", ".shtm", ".stm", ".idc", ".htr", ".php", ".jsp", ".cgi", ".pl",
            ".exe", ".dll", ".bat", ".cmd", ".com", ".ps1", ".vbs", ".wsf"
        };

        public ActionResult TemplateAddIndex()
        {
            return View();
        }
       
        //获取列表操作列表
        public ContentResult GetDataList(string billno, string optype)
        {
            // Single quotes in billno are doubled before it is placed inside the BSNO='...'
            // filter, and a null value becomes an empty string. For example, O'K becomes
            // BSNO='O''K'. Missing Session values become empty strings through Convert.ToString.
            List<MsOpReceiptEntity> list = MsOpReceiptDAL.GetDataList("BSNO='"+(billno ?? "").Replace("'", "''")+"'",optype,Convert.ToString(Session["USERID"]),Convert.ToString(Session["SHOWNAME"]),Convert.ToString(Session["COMPANYID"]));
            // rows reports the number of records returned.
            String json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", rows = list.Count, Data = list.ToList() });
            return new ContentResult { Content = json };
        }

        //保存收款单
        public ContentResult Save(string BSNO, string OpReceiptbody)
        {
            // Stays 0 when the body deserializes to null, so the reply then says "出现错误,未更新！".
            int result = 0;
            List<MsOpReceiptEntity> data = JsonConvert.Deserialize<List<MsOpReceiptEntity>>(OpReceiptbody);
            DBResult controlDB = new DBResult();
            if (data != null)
            {
                result = MsOpReceiptDAL.SaveUpdateReceipt(data, BSNO, Convert.ToString(Session["USERID"]),Convert.ToString(Session["COMPANYID"]));
            }
            // Codes 1, 0, -1 and -2 map to fixed messages. Any other code matches no branch and
            // leaves controlDB as it was constructed.
            if (result == 1)
            {
                controlDB.Success = true;
                controlDB.Message = "更新成功！";
            }
            else if (result == 0)
            {
                controlDB.Success = false;
                controlDB.Message = "出现错误,未更新！";
            }
            else if (result == -1)
            {
                controlDB.Success = false;
                controlDB.Message = "有异常,插入失败！";
            }
            else if (result == -2)
            {
                controlDB.Success = false;
                controlDB.Message = "插入异常,事务已回滚成功！";
            }
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = controlDB.Success,
                Message = controlDB.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };

        }
        //删除操作单
        public ContentResult Delete(string BSNO, string data)
        {
            int result = 0;

            string strDate = data;
            DBResult controlDB = new DBResult();
            // A null or empty data value skips the DAL, so result stays 0 and the reply reports
            // nothing deleted.
            if (strDate != "" && strDate != null)
            {
                result = MsOpReceiptDAL.DeleteReceipt(strDate);
            }
            if (result == 1)
            {
                controlDB.Success = true;
                controlDB.Message = "删除成功！";
            }
            else if (result == 0)
            {
                controlDB.Success = false;
                controlDB.Message = "出现错误,未删除！";
            }
            else if (result == -1)
            {
                controlDB.Success = false;
                controlDB.Message = "有异常,删除失败！";
            }
            else if (result == -2)
            {
                controlDB.Success = false;
                controlDB.Message = "删除异常,事务已回滚成功！";
            }
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = controlDB.Success,
                Message = controlDB.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };

        }
        //订舱确定/取消确定/出单确定/取消出单确定
        public ContentResult onSetRECEIPT(string strBSNO, string gids, string onSetType)
        {
            int result = 0;
            
            string temp = gids;
            DBResult controlDB = new DBResult();
            // Without gids the DAL is not called and the reply reports code 0.
            if (temp != "" && temp != null)
            {                

                // Passes the bill number, the gid list, the operation type and the Session user id
                // and display name.
                result = MsOpReceiptDAL.onSetRECEIPT(strBSNO, temp, onSetType, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]));
            }
            if (result == 1)
            {
                controlDB.Success = true;
                controlDB.Message = "操作成功！";
            }
            else if (result == 0)
            {
                controlDB.Success = false;
                controlDB.Message = "出现错误,未操作！";
            }
            else if (result == -1)
            {
                controlDB.Success = false;
                controlDB.Message = "有异常,操作失败！";
            }
            else if (result == -2)
            {
                controlDB.Success = false;
                controlDB.Message = "操作异常,事务已回滚成功！";
            }
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = controlDB.Success,
                Message = controlDB.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };

        }
        /// <summary>
        /// 上传文件
        /// </summary>
        [HttpPost]
        public ContentResult UploadFile()
        {
            JsonResponse error = new JsonResponse { Success = false, Message = "" };
            // Exactly one posted file is required. Zero files or several files get the same prompt
            // to choose a file.
            if (Request.Files.Count != 1)
            {
                error.Success = false;
                error.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(error) };

            }
            else
            {
                // The file is read from the form field "LoadFile". A single file posted under
                // another field name passes the count check but yields null here.
                HttpPostedFileBase file = Request.Files["LoadFile"];
                string CUSTNO = Request.Form["CUSTNO"];
                string BSNO = Request.Form["BSNO"];//根据提单号来存储
                if (file == null)
                {
                    error.Success = false;
                    error.Message = "上传文件发生未知错误，请重新上传";
                    return new ContentResult { Content = JsonConvert.Serialize(error) };
                }
                // The base folder is resolved to an absolute path with no trailing separator, so
                // the containment checks below compare like with like.
                var baseDir = Path.GetFullPath(Server.MapPath(@"../../UploadFiles/MsOpFiles/")).TrimEnd(Path.DirectorySeparatorChar);
                // Leading slashes are trimmed from CUSTNO so Path.Combine does not treat it as
                // rooted. GetFullPath then collapses any ".." segments. For example, "../x"
                // resolves to a sibling of MsOpFiles and fails the check below.
                var dirUrl = Path.GetFullPath(Path.Combine(baseDir, (CUSTNO ?? string.Empty).TrimStart('/', '\\'))).TrimEnd(Path.DirectorySeparatorChar);
                // The folder is accepted only if it equals the base, as with an empty CUSTNO, or
                // lies beneath it. Appending the separator before the prefix test stops a sibling
                // such as "MsOpFiles2" from matching.
                if (!dirUrl.Equals(baseDir, StringComparison.OrdinalIgnoreCase)
                    && !dirUrl.StartsWith(baseDir + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    error.Success = false;
                    error.Message = "上传文件发生未知错误，请重新上传";
                    return new ContentResult { Content = JsonConvert.Serialize(error) };
                }
                if (!System.IO.Directory.Exists(dirUrl))
                {
                    // Creates the CUSTNO folder, including any missing parents, on first use.
                    System.IO.Directory.CreateDirectory(dirUrl);//如果文件所在文件夹不存在，建文件夹
                }              
                int fileSize = file.ContentLength;//文件大小，以字节为单位

                // GetFileName drops any directory part sent by the client.
                string filename = Path.GetFileName(file.FileName);  //获取文件名
                // Trailing dots and spaces are trimmed before the extension is read, so "a.aspx."
                // is checked as ".aspx".
                string fileExt = Path.GetExtension((filename ?? string.Empty).TrimEnd('.', ' '));
                // Rejects names that are empty, that contain a colon or that end in a blocked
                // extension.
                if (string.IsNullOrEmpty(filename) || filename.Contains(":") || BlockedUploadExtensions.Contains(fileExt))
                {
                    error.Success = false;
                    error.Message = "不允许上传该类型的文件";
                    return new ContentResult { Content = JsonConvert.Serialize(error) };
                }

                string US = Convert.ToString(Session["USERCODE"]);

                // The stored name is the user code, a 17-digit yyyyMMddHHmmssfff stamp, then the
                // original name. For example, user "U1" uploading "a.pdf" produces "U1", the
                // stamp, then "a.pdf", so repeated uploads of one name rarely collide.
                var fileNameTime = US + DateTime.Now.ToString("yyyyMMddHHmmssfff") + filename;

                // The physical path joins with a backslash, while the virtual path uses forward
                // slashes.
                var fileUrl = dirUrl + "\\" + fileNameTime;

                var virtualUrl = @"../../UploadFiles/MsOpFiles/" + CUSTNO + "/" + fileNameTime;

                // Deletes any existing file with the same stamped name before saving, so the save
                // writes a fresh file.
                if (System.IO.File.Exists(fileUrl))
                {
                    System.IO.File.Delete(fileUrl);
                }
                file.SaveAs(fileUrl);//保存文件

                // Checks that the file exists after SaveAs, to confirm the write succeeded.
                if (!System.IO.File.Exists(fileUrl)) //判断文件存储是否成功
                {
                    error.Success = false;
                    error.Message = "上传文件发生未知错误，请重新上传";
                    return new ContentResult { Content = JsonConvert.Serialize(error) };

                }
                else
                {
                    try
                    {
                        //更新服务器记录
                        string responseXml = string.Empty;
                        // The DAL records the virtual URL and the original file name against the
                        // BSNO and user. Its Success and Message are returned with the physical
                        // path in Data.
                        DBResult controlDB = MsOpReceiptDAL.UpdateFileData(virtualUrl, filename, BSNO, Convert.ToString(Session["USERID"]));

                        string json = JsonConvert.Serialize(new
                        {
                            Success = controlDB.Success,
                            Message = controlDB.Message,
                            Data = fileUrl
                        });
                        return new ContentResult { Content = json };

                    }
                    catch (Exception)
                    {
                        // Any exception from recording or serializing is reported as a generic
                        // upload error.
                        error.Success = false;
                        error.Message = "上传文件出错，请确认文件正确性";
                        return new ContentResult { Content = JsonConvert.Serialize(error) };
                    }

                }
            }
        }


        //删除上传的文件
        public ContentResult DeleteUploadFile(string data)
        {
            int result = 0;

            string strDate = data;
            DBResult controlDB = new DBResult();
            // A null or empty data value skips the DAL and is reported as code 0.
            if (strDate != "" && strDate != null)
            {
                result = MsOpReceiptDAL.DeleteUploadFile(strDate);
            }
            if (result == 1)
            {
                controlDB.Success = true;
                controlDB.Message = "删除成功！";
            }
            else if (result == 0)
            {
                controlDB.Success = false;
                controlDB.Message = "出现错误,未删除！";
            }
            else if (result == -1)
            {
                controlDB.Success = false;
                controlDB.Message = "有异常,删除失败！";
            }
            else if (result == -2)
            {
                controlDB.Success = false;
                controlDB.Message = "删除异常,事务已回滚成功！";
            }
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = controlDB.Success,
                Message = controlDB.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };

        }

        //获取费用录入权限
        public ContentResult GetReceiptOpRang()
        {
            // Looks up the permitted ranges for the Session user. This reply uses lowercase
            // success and message keys, unlike the other actions.
            List<CalbeRo.MvcShipping.Models.MsOpReceipt.OPCODE> list = MsOpReceiptDAL.GetReceiptOpRang(Convert.ToString(Session["USERID"]));
            string strJson = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                Data = list.ToList()
            });
            return new ContentResult { Content = strJson };
        }

    }
}
