/*
 * Manages MsCwDesignStartusing records for the session company. It can list them, hand one to the
 * edit form or build a blank one for a new entry, save a batch of grid rows, delete a record,
 * switch ISENABLE, set or read the start month. Save rebuilds every posted row as a new entity
 * stamped with the session company, user and current time. A GID of "*" makes the row an insert
 * with a fresh Guid; any other GID makes it an edit. Save reports the first failure and replaces
 * the message when a duplicate is found. All write actions check the session first, like the other
 * controllers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models;
using System.Data;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsCwDesignStartusing;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCwDesignStartusingController : Controller
    {
        //
        // GET: /MsCwDesignStartusing/

        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 主表信息显示
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(string condition)
        {
            // A null sort is passed and no paging is applied, so the whole list for the company
            // comes back and count equals the number of rows in data.
            List<MsCwDesignStartusing> list = DAL.MsCwDesignStartusingDAL.MsCwDesignStartusingDAL.GetDataList(condition, Convert.ToString(Session["USERID"]),
                                                                                                                   Convert.ToString(Session["SHOWNAME"]),
                                                                                                                   Convert.ToString(Session["COMPANYID"]),null);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", count = list.Count,
                data = list.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 单台数据信息显示
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsCwDesignStartusing tran = null;
            /***
             如果页面为编辑状态，
             按传入的条件查询需要修改的数据行
             */
            if (handle == "edit")
            {
                // In edit mode the fetched record gets the current user and time as modifier
                // stamps before it goes to the form; nothing is saved here.
                tran = DAL.MsCwDesignStartusingDAL.MsCwDesignStartusingDAL.GetData(condition, Convert.ToString(Session["COMPANYID"]));
                tran.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                tran.MODIFIEDTIME = DateTime.Now;
            }
            /***
             如果单台数据查询无数据,表示是新增,
             新增后的值从这里传到页面
             */
            if (tran == null)
            {
                // Reached when handle is not "edit" or the lookup found nothing: a blank record
                // carrying the session company and create/modify stamps gives the form its
                // defaults for a new entry.
                tran = new MsCwDesignStartusing();
                tran.CORPID = Convert.ToString(Session["COMPANYID"]);
                tran.CREATEUSER = Convert.ToString(Session["USERID"]);
                tran.CREATETIME = System.DateTime.Now;
                tran.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                tran.MODIFIEDTIME = System.DateTime.Now;
            }
            /***
             将更改或者新增后的对象信息传到视图，以供页面序列化给控件
             */
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = tran });
            // The form fills its controls from data, so a new record and an edited one reach the
            // client in the same shape.
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 保存主表信息
        /// 如果主表状态为E，在方法中做出相应修改
        /// 子表中是否存在数据，可选择性校验
        /// 保存完成后重新查询该单据信息，并返回给前台，
        /// 保证GID的唯一
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        public ContentResult Save(string body)
        {
            //判断session是否过期
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == ""
                || Convert.ToString(Session["CODENAME"]).ToString().Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jsonerr = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonerr) };
            }
            else
            {
                // strTip stays empty unless some save message reports a duplicate; it then
                // overrides the final message.
                String strTip = "";
                Boolean xCheck = true;

                // body is a JSON array of grid rows; each one is saved separately below.
                List<MsCwDesignStartusing> trans = JsonConvert.Deserialize<List<MsCwDesignStartusing>>(body);

                if (xCheck == true)
                {
                    /***
                     检查从控件上传到的数据，是否能正确的反序列化为创建的实体对象
                     ****/
                    ModelObjectDB db = new ModelObjectDB();
                    // result always holds the outcome of the latest row, while failResult keeps
                    // the first failed one so later successes cannot hide it.
                    DBResult result = null, failResult = null;
                    if (trans != null)
                    {
                        foreach (MsCwDesignStartusing t in trans)
                        {
                            // Only GID, STARTNAME, STARTMONTH and ISENABLE come from the client;
                            // company, delete, create and modify fields are all set from the
                            // session and the clock. Null strings become empty, and STARTMONTH
                            // keeps only its first seven characters, so a full timestamp is cut to
                            // its year-month part.
                            MsCwDesignStartusing tran = new MsCwDesignStartusing
                            {
                                GID = t.GID == null ? "" : t.GID.ToString().Trim(),
                                STARTNAME = t.STARTNAME == null ? "" : t.STARTNAME.ToString().Trim(),
                                STARTMONTH=t.STARTMONTH==null?"":t.STARTMONTH.ToString().Trim().Substring(0,7),//格式 exp:2014-06 取（0,7）
                                ISENABLE=t.ISENABLE,
                                CORPID = Convert.ToString(Session["COMPANYID"]),
                                ISDELETE = false,
                                DELETEUSER = Convert.ToString(Session["USERID"]),
                                DELETETIME = System.DateTime.Now
                                ,CREATEUSER=Convert.ToString(Session["USERID"])
                                ,CREATETIME=System.DateTime.Now
                                ,MODIFIEDUSER=Convert.ToString(Session["USERID"])
                                ,MODIFIEDTIME=System.DateTime.Now
                            };
                            // "*" is the grid's marker for a new row: it gets a new Guid and
                            // AddNew, while any other GID is saved as an Edit with UI status "E".
                            if (t.GID.ToString().Trim() == "*")//新增
                            {
                                tran.GID = Guid.NewGuid().ToString();
                                tran.DbOperationType = DbOperationType.AddNew;
                            }
                            else
                            {
                                tran.GID = t.GID.ToString().Trim();
                                tran.DbOperationType = DbOperationType.Edit;
                                tran.ModelUIStatus = "E";
                            }
                            // Every row gets its own ModelObjectDB and its own Save call, so each
                            // row's outcome is judged on its own.
                            db = new ModelObjectDB();
                            result = db.Save(tran, "");
                            // Only the first failure is recorded; for example, if the second of
                            // three rows fails, that result is the one reported even if the third
                            // row succeeds.
                            if (!result.Success && failResult == null) failResult = result;

                            // Any save message containing "重复" (duplicate) sets the duplicate tip,
                            // whichever row produced it.
                            if (result.Message.ToString().IndexOf("重复") > -1)
                            {
                                strTip = "注意：重复数据，不予以保存！";
                            }
                        }
                    }
                    // The first failure, if any, replaces the last row's result, so overall
                    // success means no row failed.
                    if (failResult != null) result = failResult;
                    if (strTip.Trim() != "")
                    {
                        // The duplicate tip overwrites whatever message the chosen result carried.
                        result.Message = strTip;
                    }
                    /***
                     以json格式返回前台保存信息，
                     根据 json 属性名称规定，此处为 success和message,data,
                     第一个表示是否保存成功，
                     第二个表示返回信息
                     第三个表示返回至实体对象
                     */
                    JsonResponse puttepend = new JsonResponse
                    {
                        Success = result != null && result.Success,
                        Message = result == null ? strTip : result.Message,
                        Data = DAL.MsCwDesignStartusingDAL.MsCwDesignStartusingDAL.GetData("", Convert.ToString(Session["COMPANYID"]))
                    };
                    // With an empty or null body no save runs and result stays null, so the reply
                    // has success false and an empty message. Data is reloaded through GetData
                    // with an empty condition for the session company.
                    return new ContentResult { Content = JsonConvert.Serialize(puttepend) };
                }
                else
                {
                    JsonResponse puttepend = new JsonResponse
                    {
                        Success = false,
                        Message =strTip + "重复,不允许保存！"
                    };
                    // Built with success false and a duplicate message, but xCheck is set to true
                    // above and is never changed.
                    return new ContentResult { Content = JsonConvert.Serialize(puttepend) };
                }

            }
        }
        /// <summary>
        /// 删除单据，
        /// 主表状态为E，单据为已提交状态，不允许删除,
        /// 子表中是否存在数据，可选择性校验.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            //判断session是否过期
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == ""
                || Convert.ToString(Session["CODENAME"]).ToString().Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jsonerr = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonerr) };
            }
            else
            {
                //创建model数据库连接类
                ModelObjectDB ModelObjectDB = new ModelObjectDB();
                //更改到实体对象
                MsCwDesignStartusing Tran = JsonConvert.Deserialize<MsCwDesignStartusing>(data);
                // data holds one serialized record; the DAL gets it with the session user and
                // decides whether it may be deleted. The client refreshes its panel based on
                // success.
                DBResult result = DAL.MsCwDesignStartusingDAL.MsCwDesignStartusingDAL.Delete(Tran, Convert.ToString(Session["USERID"]));
                /***
                 和save一样，返回一个message，一个结果是否正常执行的bool值，
                 前台根据success做是否刷新当前tabpanel。
                 */
                JsonResponse puttepend = new JsonResponse { Success = result.Success, Message = result.Message };
                return new ContentResult { Content = JsonConvert.Serialize(puttepend) };
            }
        }

        /// <summary>
        /// 选择启用对应明细操作
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult onISENABLE(string data)
        {
            //判断session是否过期
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == ""
                || Convert.ToString(Session["CODENAME"]).ToString().Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jsonerr = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonerr) };
            }
            else
            {
                //创建model数据库连接类
                ModelObjectDB ModelObjectDB = new ModelObjectDB();
                //更改到实体对象
                MsCwDesignStartusing Tran = JsonConvert.Deserialize<MsCwDesignStartusing>(data);
                // The single record from data goes to the DAL's onISENABLE with the session user;
                // the client receives only the success flag and message.
                DBResult result = DAL.MsCwDesignStartusingDAL.MsCwDesignStartusingDAL.onISENABLE(Tran, Convert.ToString(Session["USERID"]));

                JsonResponse puttepend = new JsonResponse { Success = result.Success, Message = result.Message };
                return new ContentResult { Content = JsonConvert.Serialize(puttepend) };
            }
        }

        /// <summary>
        /// 不选择启用选项，操作月份数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult setSTARTMONTH(string isSTART, string STARTMONTH)
        {
            //判断session是否过期
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == ""
                || Convert.ToString(Session["CODENAME"]).ToString().Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jsonerr = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonerr) };
            }
            else
            {
                // isSTART and STARTMONTH go to the DAL exactly as posted, together with the
                // session user and company.
                DBResult result = DAL.MsCwDesignStartusingDAL.MsCwDesignStartusingDAL.setSTARTMONTH(isSTART,  STARTMONTH, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));

                JsonResponse puttepend = new JsonResponse { Success = result.Success, Message = result.Message };
                return new ContentResult { Content = JsonConvert.Serialize(puttepend) };
            }
        }
        /// <summary>
        /// 选中最大的开始时间，加载出来
        /// </summary>
        /// <returns></returns>
        public ContentResult GetSTARTMONTH(string STARTGID)
        {
            // The DAL returns "-1" when it has no start month to offer; it is trimmed before the
            // comparison.
            String STARTMONTH = DAL.MsCwDesignStartusingDAL.MsCwDesignStartusingDAL.GetSTARTMONTH(STARTGID, Convert.ToString(Session["COMPANYID"]));
            if (STARTMONTH.Trim() == "-1")
            {
                // The "-1" case becomes success false with an empty STARTMONTH and message, so the
                // client keeps its current value.
                string json = JsonConvert.Serialize(new { success = false, message = "", STARTMONTH = "" });
                return new ContentResult { Content = json };
            }
            else
            {
                // Otherwise the month string from the DAL is returned unchanged as STARTMONTH.
                string json = JsonConvert.Serialize(new { success = true, message = "操作成功！", STARTMONTH = STARTMONTH });
                return new ContentResult { Content = json };
            }
        }
    }
}
