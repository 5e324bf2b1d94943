/*
 * Serves JSON endpoints for MsCtDesignStartusing records, scoped to the company and user held in
 * the session. Index and Edit return views. List and single-record reads go through
 * MsCtDesignStartusingDAL, and the result is wrapped in a success/message/data envelope. Save
 * takes a JSON array and builds a fresh model for each element, stamped with the session user and
 * the current time. It writes each one through ModelObjectDB: a GID of "*" means insert under a
 * new Guid, and any other GID means update. Save, Delete and onISENABLE first require five session
 * values to be non-blank, and answer with a login-timeout message otherwise.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using HcUtility.Comm;
using WebSqlHelper;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Core;
using CalbeRo.MvcShipping.DAL.MsCtDesignStartusingDAL;
using CalbeRo.MvcShipping.Models.MsCtDesignStartusing;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCtDesignStartusingController : Controller
    {
        #region 初始化数据接口

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        //获取数据列表
        public ContentResult GetDataList(string condition)
        {
            // Passes the session user id, display name and company id to the DAL, with null as the
            // last argument. totalResults is just the count of rows returned, so no paging happens
            // in this method.
            List<MsCtDesignStartusing> list = MsCtDesignStartusingDAL.GetDataList(condition, Convert.ToString(Session["USERID"]),
                Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null);

            string jsonStr = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalResults = list.Count,
                Datas = list.ToList()
            });
            return new ContentResult { Content = jsonStr };
        }

        //获取数据
        public ContentResult GetData(string handle, string condition)
        {
            MsCtDesignStartusing model = null;
            // Only the exact string "edit" loads an existing record; any other handle, including
            // null, gets a blank model.
            if (handle == "edit")
            {
                model = MsCtDesignStartusingDAL.GetData(condition, Convert.ToString(Session["COMPANYID"]));
                // In edit mode the current user and time are set as the modifier, while the create
                // fields keep whatever the DAL returned.
                model.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                model.MODIFIEDTIME = DateTime.Now;
            }
            // A new record starts with the session company as owner, and the session user and
            // current time in both the create and modify fields.
            if (model == null)
            {
                model = new MsCtDesignStartusing();
                model.CORPID = Convert.ToString(Session["COMPANYID"]);
                model.CREATEUSER = Convert.ToString(Session["USERID"]);
                model.CREATETIME = DateTime.Now;
                model.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                model.MODIFIEDTIME = DateTime.Now;
            }

            string jsonStr = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = model
            });
            return new ContentResult { Content = jsonStr };
        }

        //保存数据
        public ContentResult Save(string body)
        {
            #region 用户校验
            // Convert.ToString turns a missing session entry into an empty string, so an expired
            // session fails this check instead of throwing. All five keys must be present and
            // non-blank.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
            Convert.ToString(Session["USERID"]).Trim() == "" ||
            Convert.ToString(Session["CODENAME"]).Trim() == "" ||
            Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
            Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jr = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
            #endregion

            // sMsg holds the duplicate warning, which later replaces the database message in the
            // response.
            string sMsg = "";
            bool isCanSave = true;

            // The body is a JSON array, so several rows can be saved in one request, each with its
            // own Save call.
            List<MsCtDesignStartusing> datas = JsonConvert.Deserialize<List<MsCtDesignStartusing>>(body);

            if (isCanSave)
            {
                HcUtility.Core.ModelObjectDB md = new HcUtility.Core.ModelObjectDB();
                DBResult dbresult = null;
                // failResult keeps the first failing result so the earliest error is reported.
                // Otherwise dbresult ends up holding the last row's result.
                DBResult failResult = null;

                if (datas != null)
                {
                    foreach (MsCtDesignStartusing item in datas)
                    {
                        // Only STARTMONTH, STARTGID, ISENABLE and GID are read from the client
                        // row. The company and all audit fields always come from the session and
                        // the clock.
                        MsCtDesignStartusing rm = new MsCtDesignStartusing();
                        // Keeps the first seven characters of the trimmed value, so a YYYY-MM-DD
                        // string becomes YYYY-MM and only the year and month are stored.
                        rm.STARTMONTH = item.STARTMONTH == null ? "" : item.STARTMONTH.ToString().Trim().Substring(0, 7);
                        rm.STARTGID = item.STARTGID == null ? "" : item.STARTGID.ToString().Trim();
                        rm.ISENABLE = item.ISENABLE;
                        rm.CORPID = Convert.ToString(Session["COMPANYID"]);
                        // Every save writes ISDELETE as false and still fills the delete user and
                        // delete time with the current user and time.
                        rm.ISDELETE = false;
                        rm.DELETEUSER = Convert.ToString(Session["USERID"]);
                        rm.DELETETIME = DateTime.Now;
                        rm.CREATEUSER = Convert.ToString(Session["USERID"]);
                        rm.CREATETIME = DateTime.Now;
                        rm.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                        rm.MODIFIEDTIME = DateTime.Now;
                        // A GID of "*" marks a row created on the client; it gets a new Guid
                        // string and is inserted. Any other GID updates that row and sets
                        // ModelUIStatus "E".
                        if (item.GID.ToString().Trim() == "*")
                        {
                            rm.GID = Guid.NewGuid().ToString();
                            rm.DbOperationType = DbOperationType.DbOper_Add;
                        }
                        else
                        {
                            rm.GID = item.GID.ToString().Trim();
                            rm.DbOperationType = DbOperationType.DbOper_Update;
                            rm.ModelUIStatus = "E";
                        }

                        md = new HcUtility.Core.ModelObjectDB();
                        dbresult = md.Save(rm, "");
                        if (!dbresult.Success && failResult == null) failResult = dbresult;

                        // A result message containing 重复 (duplicate) sets the warning. Later rows
                        // never clear it, so one duplicate anywhere changes the final message.
                        if (dbresult.Message.ToString().IndexOf("重复") > -1) 
                        {
                            sMsg = "注意：重复数据，不予以保存！"; 
                        }
                    }
                }

                // Example with three rows where the second fails and the third succeeds: dbresult
                // holds the third result and failResult the second, so the second is what gets
                // reported.
                if (failResult != null) dbresult = failResult;

                if (sMsg.Trim() != "")
                {
                    dbresult.Message = sMsg;
                }

                // Success is false when no row was processed, because dbresult is still null then.
                // Data reloads through the DAL with an empty condition for the session company,
                // not from the rows just posted.
                JsonResponse jr = new JsonResponse
                {
                    Success = dbresult != null && dbresult.Success,
                    Message = dbresult == null ? sMsg : dbresult.Message,
                    Data = MsCtDesignStartusingDAL.GetData("", Convert.ToString(Session["COMPANYID"]))
                };
                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
            else
            {
                JsonResponse jr = new JsonResponse
                {
                    Success = false,
                    Message = sMsg + "重复,不允许保存！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
        }

        //删除数据
        public ContentResult Delete(string data)
        {
            #region 用户校验
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
            Convert.ToString(Session["USERID"]).Trim() == "" ||
            Convert.ToString(Session["CODENAME"]).Trim() == "" ||
            Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
            Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jr0 = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(jr0) };
            }
            #endregion

            HcUtility.Core.ModelObjectDB md = new HcUtility.Core.ModelObjectDB();
            MsCtDesignStartusing item = JsonConvert.Deserialize<MsCtDesignStartusing>(data);
            // The controller only relays the DAL's success flag and message. The client's object
            // and the session user id are handed over unchanged.
            DBResult dbresult = MsCtDesignStartusingDAL.Delete(item, Convert.ToString(Session["USERID"]));

            JsonResponse jr = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        //控制是否启用（启用后账务参数体系期间控制中默认勾选为启用的账套）
        public ContentResult onISENABLE(string data)
        {
            #region 用户校验
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
            Convert.ToString(Session["USERID"]).Trim() == "" ||
            Convert.ToString(Session["CODENAME"]).Trim() == "" ||
            Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
            Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jr0 = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(jr0) };
            }
            #endregion

            HcUtility.Core.ModelObjectDB md = new HcUtility.Core.ModelObjectDB();
            MsCtDesignStartusing item = JsonConvert.Deserialize<MsCtDesignStartusing>(data);
            // Toggling the enable flag is left entirely to the DAL, which gets the posted row and
            // the session user id; its result is passed back as is.
            DBResult dbresult = MsCtDesignStartusingDAL.onISENABLE(item, Convert.ToString(Session["USERID"]));

            JsonResponse jr = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };

        }

        //获取数据列表
        public ContentResult GetSTARTGID(string condition)
        {
            // Unlike GetDataList, this lookup receives only the condition and no session values,
            // and the response carries no totalResults.
            List<MsCtDesignStartusing> list = MsCtDesignStartusingDAL.GetSTARTGID(condition);

            string jsonStr = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                Datas = list.ToList()
            });
            return new ContentResult { Content = jsonStr };

        }

        //获取初始化数据（WOR对应的现金汇流账套）
        public ContentResult GetInitData(string condition)
        {
            string dbresult = MsCtDesignStartusingDAL.GetInitData(condition, Convert.ToString(Session["COMPANYID"]));
            string jsonStr;
            // The DAL returns the string "-1" when no matching general-ledger account set exists,
            // and the message asks the user to set one up first. Any other string is returned as
            // the data.
            if (dbresult.Trim() == "-1")
            {
                jsonStr = JsonConvert.Serialize(new
                {
                    success = false,
                    message = "请先设置对应的总账账套信息！",
                    data = ""
                });
                return new ContentResult { Content = jsonStr };
            }
            else
            {
                jsonStr = JsonConvert.Serialize(new
                {
                    success = true,
                    message = "操作成功！",
                    data = dbresult
                });
                return new ContentResult { Content = jsonStr };
            }
        }
    }
}
