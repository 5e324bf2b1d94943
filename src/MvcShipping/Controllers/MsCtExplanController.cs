/*
 * Serves JSON endpoints for MsCtExplan header records and their MsCtExplanDetail rows, scoped to
 * the session company. Header and detail follow the same pattern. Reads go through MsCtExplanDAL.
 * Saves build a fresh model from selected client fields and write it with ModelObjectDB, inserting
 * when the GID is "*" and updating otherwise. The client passes a header's GID to SaveDetail as
 * sLINKGID, which links the detail rows to that header and is used to reload them. Every write
 * first requires five non-blank session values.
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
using CalbeRo.MvcShipping.DAL.MsCtExplanDAL;
using CalbeRo.MvcShipping.Models.MsCtExplan;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCtExplanController : Controller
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

        #region 主表

        //获取数据列表
        public ContentResult GetDataList(string condition)
        {
            // The last DAL argument is null, and totalResults is the plain count of the rows
            // returned.
            List<MsCtExplan> list = MsCtExplanDAL.GetDataList(condition, Convert.ToString(Session["USERID"]),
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
            // The default model with the session company, user and time is built first and then
            // replaced wholesale in edit mode, so these defaults reach the client only for new
            // records.
            MsCtExplan model = new MsCtExplan();
            model.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
            model.MODIFIEDTIME = DateTime.Now;
            model.CORPID = Convert.ToString(Session["COMPANYID"]);
            if (handle == "edit")
            {
                model = MsCtExplanDAL.GetData(condition, Convert.ToString(Session["COMPANYID"]));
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
        public ContentResult Save(string data)
        {
            #region 用户校验
            // A missing session key becomes an empty string through Convert.ToString, so any
            // expired or partial login gets the timeout reply before data is parsed.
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

            string sMsg = "";
            bool isCanSave = true;

            // A single header object is expected here, unlike the array-based save of the
            // start-period controller.
            MsCtExplan item = JsonConvert.Deserialize<MsCtExplan>(data);

            if (isCanSave)
            {
                HcUtility.Core.ModelObjectDB md = new HcUtility.Core.ModelObjectDB();
                DBResult dbresult = null;
                string sGID = "";

                //插入主表
                if (item != null)
                {
                    // Only EXPLANTYPE and MODULETYPE come from the client. The owning company, the
                    // modifier and STARTGID are set on the server.
                    MsCtExplan rm = new MsCtExplan();
                    rm.EXPLANTYPE = item.EXPLANTYPE == null ? "" : item.EXPLANTYPE.ToString().Trim();
                    rm.MODULETYPE = item.MODULETYPE == null ? "" : item.MODULETYPE.ToString().Trim();
                    // Only the exact trimmed value 出纳 (cashier) takes the first branch. Every
                    // other module type, including an empty one, gets GetCwSTARTGID.
                    if (rm.MODULETYPE.ToString() == "出纳")
                    {
                        //调用公共方法取“ST”,维护对应账套起始期间
                        rm.STARTGID = BasicDataRefDAL.GetCtSTARTGID();
                    }
                    else
                    {
                        //调用公共方法取“CW”,维护对应账套起始期间
                        rm.STARTGID = BasicDataRefDAL.GetCwSTARTGID();
                    }
                    rm.CORPID = Convert.ToString(Session["COMPANYID"]);
                    rm.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                    rm.MODIFIEDTIME = DateTime.Now;
                    // "*" means a new header, which gets a fresh Guid and is inserted. Any other
                    // GID updates that row and sets ModelUIStatus "E".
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
                    // sGID is kept so the response can reload exactly the header just saved,
                    // including the Guid created on insert.
                    sGID = rm.GID;

                    md = new HcUtility.Core.ModelObjectDB();
                    dbresult = md.Save(rm, "");

                    // A message containing 插入重复键 (duplicate key on insert) appends a note to sMsg.
                    // The response below is built from dbresult's own success flag and message.
                    if (dbresult.Message.ToString().IndexOf("插入重复键") > -1)
                    {
                        sMsg = sMsg + "重复数据不再重复插入！";
                    }
                }

                // Data reloads the saved header by a GID condition string. Doubling single quotes
                // keeps the value inside its quoted literal; for example ab'c becomes GID='ab''c'.
                JsonResponse jr = new JsonResponse
                {
                    Success = dbresult.Success,
                    Message = dbresult.Message,
                    Data = MsCtExplanDAL.GetData("GID='" + sGID.Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]))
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
            MsCtExplan item = JsonConvert.Deserialize<MsCtExplan>(data);
            // Header deletion goes through the DAL together with the session user id, whereas
            // DeleteDetail hands the object straight to ModelObjectDB.Delete.
            DBResult dbresult = MsCtExplanDAL.Delete(item, Convert.ToString(Session["USERID"]));

            JsonResponse jr = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }
        #endregion

        #region 从表摘要明细
        //获取数据列表
        public ContentResult GetDataListDetail(string condition)
        {
            // Same call shape as the header list: session user, name and company, with null as the
            // last argument, and a total equal to the number of rows.
            List<MsCtExplanDetail> list = MsCtExplanDAL.GetDataListDetail(condition, Convert.ToString(Session["USERID"]),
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
        public ContentResult GetDataDetail(string handle, string condition)
        {
            // Detail defaults carry only the modifier user and time, with no company. In edit mode
            // the DAL result replaces them entirely.
            MsCtExplanDetail model = new MsCtExplanDetail();
            model.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
            model.MODIFIEDTIME = DateTime.Now;
            if (handle == "edit")
            {
                model = MsCtExplanDAL.GetDataDetail(condition, Convert.ToString(Session["COMPANYID"]));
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
        public ContentResult SaveDetail(string data, string sLINKGID)
        {
            #region 用户校验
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

            string sMsg = "";
            bool isCanSave = true;

            // The parent link is not taken from the posted object but from the separate sLINKGID
            // argument.
            MsCtExplanDetail item = JsonConvert.Deserialize<MsCtExplanDetail>(data);

            if (isCanSave)
            {
                HcUtility.Core.ModelObjectDB md = new HcUtility.Core.ModelObjectDB();
                DBResult dbresult = null;

                //插入从表
                if (item != null)
                {
                    MsCtExplanDetail rm = new MsCtExplanDetail();
                    // LINKGID ties this detail row to its header's GID. A null sLINKGID is
                    // assigned as null here.
                    rm.LINKGID = sLINKGID;
                    // EXPLAN is the only content field copied from the client; null becomes an
                    // empty string and other values are trimmed.
                    rm.EXPLAN = item.EXPLAN == null ? "" : item.EXPLAN.ToString().Trim();
                    rm.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                    rm.MODIFIEDTIME = DateTime.Now;
                    // The insert-or-update rule is the same as for headers: "*" gets a new Guid,
                    // and any other GID is updated with ModelUIStatus "E".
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

                    // Duplicate-key messages add a note to sMsg only. The response still uses
                    // dbresult's own message.
                    if (dbresult.Message.ToString().IndexOf("插入重复键") > -1)
                    {
                        sMsg = sMsg + "重复数据不再重复插入！";
                    }
                }

                // Data reloads every detail row of the same link. With sLINKGID ?? "", a null link
                // produces LINKGID='' instead of throwing, and quotes are doubled as in Save.
                JsonResponse jr = new JsonResponse
                {
                    Success = dbresult.Success,
                    Message = dbresult.Message,
                    Data = MsCtExplanDAL.GetDataDetail("LINKGID='" + (sLINKGID ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]))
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
        public ContentResult DeleteDetail(string data)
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
            MsCtExplanDetail item = JsonConvert.Deserialize<MsCtExplanDetail>(data);
            // The detail object exactly as posted by the client is what ModelObjectDB.Delete
            // receives. No field is filled in from the session before the delete.
            DBResult dbresult = md.Delete(item);

            JsonResponse jr = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }
        #endregion
    }
}
