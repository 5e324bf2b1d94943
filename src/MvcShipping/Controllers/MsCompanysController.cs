/*
 * Serves company records as JSON strings to client pages and saves or deletes those records
 * through the MsCompanysDAL static methods. The list actions get every matching row from the DAL
 * and page them in memory. Save and Delete first check that five session keys are non-blank. Save
 * then builds an entity from the posted JSON, stamps audit fields, picks the operation from
 * opstatus, attaches an uploaded logo and re-reads the saved row by GID. Delete writes a log entry
 * only after a successful delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models.MsCompanys;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL.MsCompanysDAL;
using HcUtility.Core;
using System.IO;

namespace CalbeRo.MvcShipping.Controllers
{
    
    [JsonRequestBehavior]
    public class MsCompanysController : Controller
    {
        // GET: /MsCompanys/

        public ActionResult Index()
        {
            // Index, Edit and the two index actions below render their views with no model.
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult MsCompanysAccountIndex()
        {
            return View();
        }

        public ActionResult MsCompanysDeptIndex()
        {
            return View();
        }

        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The relative URL and its mapped disk path for the placeholder logo are both passed
            // to the DAL along with the filter.
            string noimg = "../../images/logo/noImage.gif";

            string noimgpath = Server.MapPath(noimg);

            // The DAL returns every matching row, filtered by the sanitized condition and the
            // session user, name and company values.
            List<MsCompanysEntity> totalRecords = DAL.MsCompanysDAL.MsCompanysDAL.GetDataList(noimg, noimgpath, SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            // Paging happens in memory: with 35 rows, start=20 and limit=10 return rows 20 to 29,
            // while totalCount stays 35 so the client can size its pager.
            var list = totalRecords.Skip(start).Take(limit);

            string strResponse = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = totalRecords.Count, data = list.ToList() });
            //返回JSON字符串
            return new ContentResult { Content = strResponse };
        }

        public ContentResult GetNoPicDataList(int start, int limit, string sort, string condition)
        {
            // Same in-memory paging as GetDataList, but with no image paths and no session values
            // passed to the DAL.
            List<MsCompanysEntity> totalRecords = DAL.MsCompanysDAL.MsCompanysDAL.GetNoPicDataList(SqlCondition.Checked(condition));
            var list = totalRecords.Skip(start).Take(limit);

            string strResponse = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = totalRecords.Count, data = list.ToList() });
            //返回JSON字符串
            return new ContentResult { Content = strResponse };
        }

        public ContentResult GetDataListStr(string sort, string condition)
        {
            // The DAL returns a single string, which is sent unpaged and without a totalCount.
            string totalRecords = DAL.MsCompanysDAL.MsCompanysDAL.GetDataListStr(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);

            string strResponse = JsonConvert.Serialize(new { success = true, message = "查询成功", data = totalRecords });
            //返回JSON字符串
            return new ContentResult { Content = strResponse };
        }

        public ContentResult GetData(string handle, string condition)
        {
            string noimg = "../../images/logo/noImage.gif";

            string noimgpath = Server.MapPath(noimg);

            MsCompanysEntity objModel = null;

            // Returns one record for the condition, using the same placeholder image paths as the
            // list.
            objModel = DAL.MsCompanysDAL.MsCompanysDAL.GetData(noimg, noimgpath, SqlCondition.Checked(condition));

            string strResponse = JsonConvert.Serialize(new { success = true, message = "查询成功", data = objModel });
            //返回JSON字符串
            return new ContentResult { Content = strResponse };

        }

        [HttpPost]
        public ContentResult Save(string opstatus, string data)
        {
            // Convert.ToString on a missing session entry yields an empty string, so an absent or
            // blank value in any of these five keys is treated as a timed-out login.
            if (System.Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" ||
                System.Convert.ToString(Session["USERID"]).ToString().Trim() == "" ||
                System.Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" ||
                System.Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" ||
                System.Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {

                JsonResponse jsonResponse11 = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(jsonResponse11) };
                }
            else
            {
                // The posted JSON supplies the field values, but several of them are overwritten
                // below before saving.
                MsCompanysEntity objModel = JsonConvert.Deserialize<MsCompanysEntity>(data);

                //检查保存数据合法性
                bool lngSuccess = true;
                string lstrMessageBox = "";

                // These values are forced regardless of opstatus, so the client cannot set the
                // deleted flag, parent id or GPS credentials, and both create and modify stamps
                // use the current user and time.
                objModel.ISDELETED = false;
                objModel.PARENTID = "";
                objModel.GPSUser = "";
                objModel.GPSPassWord = ""; 
                objModel.CREATEUSER = System.Convert.ToString(Session["USERID"]);
                objModel.CREATETIME = System.DateTime.Now;
                objModel.MODIFIEDUSER = System.Convert.ToString(Session["USERID"]);
                objModel.MODIFIEDTIME = System.DateTime.Now;
                if (opstatus == "add")
                {
                    // New records get "Com" followed by the 32 hex digits of a hyphen-free GUID, a
                    // 35-character key.
                    objModel.GID = "Com" + System.Guid.NewGuid().ToString().Replace("-","");
                    objModel.DbOperationType = DbOperationType.Add;

                }
                else if (opstatus == "edit")
                {
                    objModel.DbOperationType = DbOperationType.Modify;
                    // Edits are also flagged with UI status "E" alongside the Modify operation.
                    objModel.ModelUIStatus = "E";
                }
                else
                {
                    // Any opstatus other than "add" or "edit", null included, becomes a Delete.
                    objModel.DbOperationType = DbOperationType.Delete;
                }

                JsonResponse jsonResponse = new JsonResponse()
                {
                    Success = false,
                    Message = ""
                };

                // LOGO is cleared first, so a logo sent in the JSON is ignored and only a
                // non-empty file in the "upload" field sets it.
                objModel.LOGO = null;
                if (Request.Files.Count > 0)
                {
                    HttpPostedFileBase file = Request.Files["upload"];
                    if (file != null)
                    {
                        int length = file.ContentLength; //字节长度 
                        if (length > 0)
                        {
                            // The buffer is sized from ContentLength and filled from the upload
                            // stream.
                            byte[] buffer = new byte[length];
                            System.IO.Stream stream = file.InputStream;
                            stream.Read(buffer, 0, length);
                            objModel.LOGO = buffer;
                        }
                    }
                }



                if (lngSuccess)
                {
                    //获取默认图片
                    string noimg = "../../images/logo/noImage.gif";

                    string noimgpath = Server.MapPath(noimg);
                    //执行保存数据
                    var dbo = new ModelObjectDB();
                    // The DAL performs the add, modify or delete chosen above from
                    // DbOperationType.
                    DBResult dbResult = DAL.MsCompanysDAL.MsCompanysDAL.Save(objModel);

                    jsonResponse = new JsonResponse()
                    {
                        Success = dbResult.Success,
                        Message = dbResult.Message,
                        Data = DAL.MsCompanysDAL.MsCompanysDAL.GetData(noimg, noimgpath, "GID='" + (objModel.GID ?? "").Replace("'", "''") + "'")
                    };

                    return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(jsonResponse) };
                }
                else
                {
                    //检查保存数据合法性 
                    jsonResponse = new JsonResponse()
                    {
                        Success = false,
                        Message = lstrMessageBox
                    };

                    // This branch returns lstrMessageBox as the message.
                    return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(jsonResponse) };
                }
            }
        }

        public ContentResult Delete(string data)
        {
            // Same session check as Save, with the same timeout reply.
            if (System.Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" ||
                System.Convert.ToString(Session["USERID"]).ToString().Trim() == "" ||
                System.Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" ||
                System.Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" ||
                System.Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {

                JsonResponse jsonResponse11 = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！" 
                };
                return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(jsonResponse11) };
            }
            else
            {
                // The entity to delete comes straight from the posted JSON.
                MsCompanysEntity objModel = JsonConvert.Deserialize<MsCompanysEntity>(data);


                var dbo = new ModelObjectDB();
                DBResult dbResult = DAL.MsCompanysDAL.MsCompanysDAL.Delete(objModel);

                //删除成功，插入日志表
                if (dbResult.Success == true)
                {
               // The log call receives the deleted entity and the session user, and runs only when
               // the delete succeeded.
               DBResult dbResult1 = DAL.MsCompanysDAL.MsCompanysDAL.setLog(objModel, Convert.ToString(Session["USERID"]));
                }

                // The response carries only the delete result, so the outcome of the log call is
                // not reported to the client.
                JsonResponse jsonResponse = new JsonResponse()
                {
                    Success = dbResult.Success,
                    Message = dbResult.Message

                };

                return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(jsonResponse) };
            }
        }
    }
}
