/*
 * Answers the browser's lookup and settings requests for shared base data: customers, ports,
 * goods, settlement modes, bank accounts, module trees, operator ranges, report fee groups, query
 * settings and voucher numbers. Almost every action passes its argument, often with the current
 * user or company id read from Session, to a static MsBaseInfoDAL method and serializes what comes
 * back into an anonymous envelope with Success, Message and usually Total and Data. The
 * permission-tree actions and the non-customer branch of GetQueryListValue instead build parameter
 * lists for stored procedures run through PubSysDAL, and RptHelper turns the named result set into
 * JSON. The actions share no state of their own; they rely only on the session keys USERID,
 * COMPANYID and COMPANYNAME, and a missing key reaches the DAL as an empty string because
 * Convert.ToString turns a null object into String.Empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Web.Mvc;
using System.Data;
using CalbeRo.MvcShipping.Helper;
using System.Data.Common;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.CustomRef;
using CalbeRo.MvcShipping.Models.PortRef;
using CalbeRo.MvcShipping.Models.EdiLog;
using CalbeRo.MvcShipping.Models.GOODS;
using CalbeRo.MvcShipping.Models.Code_StlMode;
using CalbeRo.MvcShipping.Models.Sys_Bank;
using CalbeRo.MvcShipping.Models.ModuTreeRef;
using CalbeRo.MvcShipping.Models.UserBaseInfo;
using CalbeRo.MvcShipping.Models.CodeRptFeeGroups;
using CalbeRo.MvcShipping.Models.UserQuerySetting;
using HcUtility.Core;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.RptMng.Comm;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsBaseInfoController : Controller
    {
        #region 业务单位全球数据库
        /// <summary>
        /// Index and Edit do no work and render the view that matches the action name; the grids on
        /// those pages fetch their data from the JSON actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 编辑舱单
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }
        /// <summary>
        /// 查询客户
        /// </summary>
        /// <param name="condition"></param>
        public ContentResult GetCustomerRefList(string condition)
        {

            // The client's condition string goes to the DAL unchanged. Total is the row count, so
            // the client can show a total without counting Data itself; the same envelope shape
            // repeats in the list actions that follow.
            List<CustomerRefModel> mlist = MsBaseInfoDAL.GetCustomerRefList(condition);
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };

        }
        /// <summary>
        /// 查询国家港口
        /// </summary>
        /// <param name="condition"></param>
        public ContentResult GetPortRefList(string condition)
        {

            // All countries' ports are returned here, while GetOurPortRefList below calls a
            // separate DAL method with the same condition, so the two lists can differ for
            // identical input.
            List<PortRefModel> mlist = MsBaseInfoDAL.GetPortRefList(condition);
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };

        }
        /// <summary>
        /// 查询我公司港口
        /// </summary>
        /// <param name="condition"></param>
        public ContentResult GetOurPortRefList(string condition)
        {

            List<PortRefModel> mlist = MsBaseInfoDAL.GetOurPortRefList(condition);
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };

        }


        /// <summary>
        /// 查询主表日志
        /// </summary>
        /// <param name="condition"></param>
        public ContentResult GetOpEdiLog(string condition)
        {

            // Log entries are looked up only by the condition text the client sends; no session
            // value is added here.
            List<EDILOG> mlist = MsBaseInfoDAL.GetOpEdiLog(condition);
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };

        }
        /// <summary>
        /// 查询货物
        /// </summary>
        /// <param name="condition"></param>
        public ContentResult GetGoodsRefList(string condition)
        {

            List<GOODSModel> mlist = MsBaseInfoDAL.GetGoodsRefList(condition);
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };

        }
        /// <summary>
        /// 查询结算方式
        /// </summary>
        /// <param name="condition"></param>
        public ContentResult GetStlModeList(string condition)
        {

            List<STLMODE> mlist = MsBaseInfoDAL.GetStlModeList(condition);
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };

        }
        /// <summary>
        /// 查询账户信息
        /// </summary>
        /// <param name="condition"></param>
        public ContentResult GetBANKList(string condition)
        {

            // Bank accounts are limited to the company held in the session, so two users of
            // different companies get different lists for the same condition; GetAllBANKList just
            // below passes no company and returns accounts regardless of it.
            List<BANK> mlist = MsBaseInfoDAL.GetBANKList(condition, Convert.ToString(Session["COMPANYID"]));
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };

        }
        public ContentResult GetAllBANKList(string condition)
        {

            List<BANK> mlist = MsBaseInfoDAL.GetAllBANKList(condition);
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 查询模块导航
        /// </summary>
        /// <param name="PARENTID"></param>
        public ContentResult GetModuTreeRefList(string PARENTID)
        {

            // The equality filter is built here rather than by the client. A null PARENTID becomes
            // an empty string, giving PARENTID='', and each single quote is doubled so the value
            // stays inside the literal, e.g. ab'c becomes PARENTID='ab''c'.
            List<ModuTreeRefModel> mlist = MsBaseInfoDAL.GetModuTreeRefList("PARENTID='" + (PARENTID ?? "").Replace("'", "''") + "'");
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };

        }
        public ContentResult GetUserModuTreeList(string condition)
        {

            // The tree is narrowed to the modules of the user stored in the session, so an empty
            // USERID reaches the DAL as an empty string.
            List<ModuTreeRefModel> mlist = MsBaseInfoDAL.GetUserModuTreeList(condition, Convert.ToString(Session["USERID"]));
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };

        }
        public ContentResult GetUserModuleEnable(string modulename)
        {

            // The DAL's yes/no answer for this user and module name becomes Success itself, while
            // Message stays "查询成功" either way, so callers must read Success, not Message, to learn
            // whether the module is enabled.
            bool Flag = MsBaseInfoDAL.GetUserModuleEnable(modulename, Convert.ToString(Session["USERID"]));
            string json = Helper.JsonConvert.Serialize(new
            {
                Success = Flag,
                Message = "查询成功"
            });
            return new ContentResult { Content = json };

        }


        /// <summary>
        /// 权限模块 列表
        /// </summary>
        /// <param name="condition"></param>
        public ContentResult GetProModuTreeList(string condition)
        {
            // P_userRight takes two string inputs: @oper, the session user id, and @strCondition,
            // a text fragment. This action always sends the fixed fragment for top-level nodes,
            // PARENTID='0', whatever condition the client passes.
            List<CustomDbParamter> paramList = new List<CustomDbParamter>();

            CustomDbParamter oper = new CustomDbParamter();
            oper.ParameterName = "@oper";
            oper.DbType = DbType.String;
            oper.Direction = ParameterDirection.Input;
            oper.Value = Convert.ToString(Session["USERID"]);
            paramList.Add(oper);

            CustomDbParamter cond = new CustomDbParamter();
            cond.ParameterName = "@strCondition";
            cond.DbType = DbType.String;
            cond.Direction = ParameterDirection.Input;
            cond.Value =  " and PARENTID='0'" ;
            paramList.Add(cond);

            // The procedure's rows are stored under the table name Result_Set, and the same name
            // is handed to RptHelper on the next line so it reads that table when building the
            // JSON.
            DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("P_userRight", paramList, "Result_Set");
            string json = RptHelper.GetRptJsonResult(0, 100, dsResult, "Result_Set");
            return new ContentResult { Content = json };
           
        }

        /// <summary>
        /// Works like GetProModuTreeList but asks for the children of the given node instead of the
        /// fixed top level, reusing the same procedure and result handling.
        /// </summary>
        public ContentResult GetProParentModuTreeList(string PARENTID)
        {

            List<CustomDbParamter> paramList = new List<CustomDbParamter>();

            CustomDbParamter oper = new CustomDbParamter();
            oper.ParameterName = "@oper";
            oper.DbType = DbType.String;
            oper.Direction = ParameterDirection.Input;
            oper.Value = Convert.ToString(Session["USERID"]);
            paramList.Add(oper);

            CustomDbParamter cond = new CustomDbParamter();
            cond.ParameterName = "@strCondition";
            cond.DbType = DbType.String;
            cond.Direction = ParameterDirection.Input;
            // Null becomes empty and quotes are doubled before the id is wrapped, so PARENTID 12
            // yields the fragment " and PARENTID='12'" and an absent id yields " and PARENTID=''".
            cond.Value = " and PARENTID='"+ (PARENTID ?? "").Replace("'", "''") + "'";
            paramList.Add(cond);


            DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("P_userRight", paramList, "Result_Set");
            string json = RptHelper.GetRptJsonResult(0, 100, dsResult, "Result_Set");
            return new ContentResult { Content = json };

        }




        public ContentResult GetMessageStr()
        {

            // The DAL builds one string for the session user, and it is returned as Data without a
            // Total field.
            string Result = MsBaseInfoDAL.GetMessageStr(Convert.ToString(Session["USERID"]));
            string json = Helper.JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = Result
            });
            return new ContentResult { Content = json };

        }

        public ContentResult GetOpRang(string optype)
        {

            // GetOpRang, GetOpIDRang and GetOpRang4 share one shape: each passes optype and the
            // session user to its own DAL method and returns the operator list as Data without
            // Total, so they differ only in which DAL query supplies the rows.
            List<OPCODE> mlist = MsBaseInfoDAL.GetOpRang(optype, Convert.ToString(Session["USERID"]));
            string json = Helper.JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = mlist.ToList()
            });
            return new ContentResult { Content = json };

        }
        public ContentResult GetOpIDRang(string optype)
        {

            List<OPCODE> mlist = MsBaseInfoDAL.GetOpIDRang(optype, Convert.ToString(Session["USERID"]));
            string json = Helper.JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = mlist.ToList()
            });
            return new ContentResult { Content = json };

        }
        public ContentResult GetOpRang4(string optype)
        {

            List<OPCODE> mlist = MsBaseInfoDAL.GetOpRang4(optype, Convert.ToString(Session["USERID"]));
            string json = Helper.JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = mlist.ToList()
            });
            return new ContentResult { Content = json };

        }
        public ContentResult GetRuleEdit(string rulename, string ruletype)
        {

            // Whether the rule may be edited is carried only in Success; Data is always an empty
            // string and Message always reads as a successful query.
            bool allowEdit = MsBaseInfoDAL.GetRuleEdit(rulename, ruletype);
            string returnJson = "";
            string json = Helper.JsonConvert.Serialize(new
            {
                Success = allowEdit,
                Message = "查询成功",
                Data = returnJson
            });
            return new ContentResult { Content = json };

        }

        /// <summary>
        /// 查询用户基本信息
        /// </summary>
        public JsonResult GetUserBaseList()
        {

            // Users are filtered by the company name in the session, with single quotes doubled so
            // a name such as O'Neil becomes 'O''Neil' inside the literal.
            List<UserBaseInfoModel> mlist = MsBaseInfoDAL.GetUserBaseList("COMPANYNAME='" + Convert.ToString(Session["COMPANYNAME"]).Replace("'", "''") + "'");
            // When no user matches, Data is a single empty model object rather than an empty
            // array, so the client receives an object in this case and an array otherwise and must
            // handle both shapes.
            if (mlist.Count == 0)
            {
                return Json(new
                {
                    Success = true,
                    Data = new UserBaseInfoModel()
                });
            }
            else
            {
                return Json(new
                {
                    Success = true,
                    Data = mlist.ToList()
                });
            }
        }

          /// <summary>
        /// 查询报表费用分组
        /// </summary>
        /// <param name="condition"></param>
        public ContentResult GetCodeRptFeeGroup(string condition)
        {

            // Fee groups for report settings are returned in the standard envelope, with the
            // condition passed through as sent.
            List<CodeRptFeeGroup> mlist = MsBaseInfoDAL.GetCodeRptFeeGroup(condition);
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };

        }





      
        /// <summary>
        /// 公司GPS信息
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetCompanyGps(string condition)
        {
            // The lookup is keyed only by the session company id placed in a GID filter; the
            // condition argument is not passed on.
            var GpsModel = MsBaseInfoDAL.GetCompanyGps("GID='"+Convert.ToString(Session["COMPANYID"])+"'");
            return Json(new
            {
                Success = true,
                Data = GpsModel
            });
        }

        /// <summary>
        /// 授权客户英文资料
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetOTCompanyEN(string condition)
        {
            // Both English-profile actions pass the client condition together with the session
            // company id, the first to GetOTCompanyEN and the next to GetCompanyEN, and return the
            // rows as Data.
            var Model = MsBaseInfoDAL.GetOTCompanyEN(condition, Convert.ToString(Session["COMPANYID"]));
            return Json(new
            {
                Success = true,
                Data = Model.ToList()
            });
        }

        /// <summary>
        /// 客户英文资料
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetCompanyEN(string condition)
        {
            var Model = MsBaseInfoDAL.GetCompanyEN(condition, Convert.ToString(Session["COMPANYID"]));
            return Json(new
            {
                Success = true,
                Data = Model.ToList()
            });
        }

        /// <summary>
        /// 获取用户查询条件设置
        /// </summary>
        /// <returns></returns>
        public JsonResult GetUserQuerySetting(string formname)
        {
            // Saved query settings are looked up per user and form, so each user keeps separate
            // settings for each form name.
            var Model = MsBaseInfoDAL.GetUserQuerySetting(Convert.ToString(Session["USERID"]), formname);
            return Json(new
            {
                Success = true,
                Data = Model
            });
        }

        /// <summary>
        /// 保存用户查询条件设置
        /// </summary>
        /// <returns></returns>
        public ContentResult SaveUserQuerySetting(string formname,string isvisible,string issavevalue,string querydetail)
        {
            DBResult dr = new DBResult();
            ModelObjectDB modelObjDB = new ModelObjectDB();
            // The DAL result's Success and Message are passed through unchanged and Data is always
            // empty, so any failure reason the DAL reports reaches the client as its Message text.
            dr = MsBaseInfoDAL.SaveUserQuerySetting(isvisible, issavevalue, Convert.ToString(Session["USERID"]), formname,querydetail);
            JsonResponse jsonResp = new JsonResponse()
            {
                Success = dr.Success,
                Message = dr.Message,
                Data = ""
            };
            ContentResult result = new ContentResult { Content = JsonConvert.Serialize(jsonResp) };
            return result;
        }

        /// <summary>
        /// 获取清单查询所有查询字段
        /// </summary>
        /// <param name="formname"></param>
        /// <returns></returns>
        public JsonResult GetQueryFieldSetting(string formname)
        {
            // Unlike the saved settings above, the available query fields depend only on the form
            // name, not on the session user.
            var Model = MsBaseInfoDAL.GetQueryFieldSetting(formname);
            return Json(new
            {
                Success = true,
                Data = Model
            });
        }

        //获取单证凭证号
        public ContentResult GetCwVOUNO(string VKNO)
        {
            // The current accounting date comes from BasicDataRefDAL and is passed with the
            // voucher word VKNO, so the number returned depends on the date as well as the word.
            string ACCDATE = BasicDataRefDAL.GetACCDATE();
            string Result = MsBaseInfoDAL.GetCwVOUNO(VKNO, ACCDATE,false);
            // The DAL answers "-1" when no account set exists; trimming first means a padded " -1
            // " is treated the same, and the client is then told to set up the account set before
            // any number is handed out.
            if (Result.Trim()=="-1")
            {
                string failjson = Helper.JsonConvert.Serialize(new
                {
                    Success = false,
                    Message = "请先设置帐套信息！",
                    Data = ""
                });
                return new ContentResult { Content = failjson };
            }
            // Any other result is taken as the voucher number itself and returned as Data with a
            // success message.
            string json = Helper.JsonConvert.Serialize(new
            {
                Success = true,
                Message = "操作成功！",
                Data = Result
            });
            return new ContentResult { Content = json };
        }

        //获取凭证号
        public ContentResult GetVOUNO(string VKNO)
        {
            // Follows the same steps as GetCwVOUNO, with the same "-1" check and messages, but
            // calls GetVOUNO, which takes no third argument.
            string ACCDATE = BasicDataRefDAL.GetACCDATE();
            string Result = MsBaseInfoDAL.GetVOUNO(VKNO, ACCDATE);
            if (Result.Trim() == "-1")
            {
                string failjson = Helper.JsonConvert.Serialize(new
                {
                    Success = false,
                    Message = "请先设置帐套信息！",
                    Data = ""
                });
                return new ContentResult { Content = failjson };
            }
            string json = Helper.JsonConvert.Serialize(new
            {
                Success = true,
                Message = "操作成功！",
                Data = Result
            });
            return new ContentResult { Content = json };
        }

        public ContentResult GetCwAccitemsCurrencyList(string condition)
        {
            // Account-item currencies are returned without Total, so a client that reads Total
            // gets nothing back for this action.
            List<CwAccitemsCurrencyModel> mlist = MsBaseInfoDAL.GetCwAccitemsCurrencyList(condition);
            string json = Helper.JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = mlist.ToList()
            });
            return new ContentResult { Content = json };
        }

        public ContentResult GetSysModuleList(string condition)
        {

            // The module list is limited to the session user, the same user key used by
            // GetUserModuTreeList.
            List<ModuTreeRefModel> mlist = MsBaseInfoDAL.GetSysModuleList(condition, Convert.ToString(Session["USERID"]));
            string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
            return new ContentResult { Content = json };

        }

        public ContentResult GetQueryListValue(string type)
        {
            // The comparison is exact and case-sensitive: only "CUST" reads the user's saved list
            // through the DAL, and every other value, including "cust" or null, is sent to the
            // stored procedure.
            if (type == "CUST")
            {
                List<DsQueryListModel> mlist = MsBaseInfoDAL.GetQueryList(Convert.ToString(Session["USERID"]));
                string json = Helper.JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = mlist.Count, Data = mlist.ToList() });
                return new ContentResult { Content = json };

            }
            else
            {
                // The type string is the only parameter, so P_GetList picks the list to return
                // purely from @TYPE and does not get the session user.
                List<CustomDbParamter> paramList = new List<CustomDbParamter>();

                CustomDbParamter TYPE = new CustomDbParamter();
                TYPE.ParameterName = "@TYPE";
                TYPE.DbType = DbType.String; ;
                TYPE.Direction = ParameterDirection.Input;
                TYPE.Value = type;
                paramList.Add(TYPE);

                // As in the permission trees, the result set is named Result_Set and the same name
                // is passed to RptHelper on the next line so it finds that table.
                DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("P_GetList", paramList, "Result_Set");
                string json = RptHelper.GetRptJsonResult(0, 10000, dsResult, "Result_Set");
                return new ContentResult { Content = json };

            } 

        }
        #endregion
    }
}
