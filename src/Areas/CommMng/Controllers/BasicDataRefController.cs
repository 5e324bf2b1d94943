/*
 * Serves lookup data to the client as JSON. Most actions pass a filter string or an id to a static
 * BasicDataRefDAL query and wrap the rows in an anonymous object with a success flag and a data
 * member. An empty result is reported in one of three ways, depending on the action: success false
 * with no data, success true with one blank model object, or success true with an empty array. A
 * few actions build SQL fragments themselves by quoting values, or add the company id from session
 * or the user id or code from cookies. Several return text serialized by JsonConvert inside a
 * ContentResult. The File action saves one uploaded file under a mapped server folder, after
 * IsBlockedUploadName checks its name.
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Comm;
using HcUtility.Comm;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.CommMng.Controllers
{
    /// <summary>
    /// 基础数据参照
    /// </summary>
    [JsonRequestBehavior]
    public class BasicDataRefController : Controller
    {
        /// <summary>
        /// 查询业务类型
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetFeeTypeRefList(string condition)
        {
            // The condition string goes to the DAL unchanged. An empty list yields {success:false}
            // with no data member, so callers must test success before reading data.
            List<FeeTypeRefModel> lstModel = BasicDataRefDAL.GetFeeTypeRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }


        /// <summary>
        /// 查询费号业务类型 
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetFeeGroupRefList(string condition)
        {
            // This uses the same model type and empty-result handling as GetFeeTypeRefList, but
            // calls a separate DAL query.
            List<FeeTypeRefModel> lstModel = BasicDataRefDAL.GetFeeGroupRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }


        /// <summary>
        /// 用户
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetUserRefList(string condition, string dbname = "")
        {
            // When the request has no dbname, it defaults to an empty string. It is then passed to
            // the DAL together with the condition.
            List<UserRefModel> lstModel = BasicDataRefDAL.GetUserRefList(condition, dbname);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 联系用户
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetUserLinkRefList(string condition)
        {
            // The DAL receives the company id from the session key "COMPANYID". For a missing
            // entry, Convert.ToString(object) returns an empty string instead of throwing.
            List<UserLinkRefModel> lstModel = BasicDataRefDAL.GetUserLinkRefList(Convert.ToString(Session["COMPANYID"]));
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// Plu业务
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetPluRefList(string condition)
        {
            // The filter goes straight to the DAL, and only a non-empty result carries data.
            List<PluRefModel> lstModel = BasicDataRefDAL.GetPluRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 客户
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetCustomRefList(string condition)
        {
            // The customer list follows the same pattern: the condition is passed through and
            // success is false when no rows match.
            List<CustomRefModel> lstModel = BasicDataRefDAL.GetCustomRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 客户堆场
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetCustomYardRefList(string condition)
        {
            // Yard rows are filtered only by the caller's condition. An empty result yields
            // success false.
            List<CustomYardRefModel> lstModel = BasicDataRefDAL.GetCustomYardRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 客户发票
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetCustomInvRefList(string condition)
        {
            // Invoice rows follow the same pattern: success true with the list, or success false
            // with no data.
            List<CustomInvRefModel> lstModel = BasicDataRefDAL.GetCustomInvRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 查询客户指定联系人
        /// </summary>
        /// <param name="linkId"></param>
        /// <returns></returns>
        public JsonResult GetCustomContact(string linkId)
        {
            // A null linkId becomes an empty string, and each single quote is doubled so the value
            // stays inside the SQL literal. For example, A'B becomes LinkId='A''B'.
            List<CustomContactRefModel> lstModel = BasicDataRefDAL.GetCustomContactRefList("LinkId='" + (linkId ?? "").Replace("'", "''") + "'");
            // With no match, the client still gets success true and a blank model, so data is
            // always a single object. When several rows match, only the first is returned.
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CustomContactRefModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel[0] });
            }
        }

        /// <summary>
        /// 查询客户联系人
        /// </summary>
        /// <param name="custCode"></param>
        /// <returns></returns>
        public JsonResult GetCustomContactList(string custCode)
        {
            // The subquery picks the gid of every info_client row whose CODENAME equals custCode,
            // which is quoted the same way as linkId above. This action always returns success
            // true with an array, which may be empty.
            List<CustomContactRefModel> lstModel = BasicDataRefDAL.GetCustomContactRefList("LINKID in (select gid from info_client where CODENAME='" + (custCode ?? "").Replace("'", "''") + "')");
            return Json(new { success = true, data = lstModel.ToList() });
        }
        /// <summary>
        /// 客户账户
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetCustomACCOUNTList(string condition)
        {
            // The list holds the client account model from the MsInfoClient model class. It is
            // returned only when the DAL finds at least one row.
            List<CalbeRo.MvcShipping.Models.MsInfoClient.MsClientAccount> lstModel = BasicDataRefDAL.GetMsClientAccount(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 查费项组列表
        /// </summary>
        /// <returns></returns>
        public JsonResult GetSource()
        {
            // "1=1" is always true, so no rows are filtered out.
            List<SourceModel> lstModel = BasicDataRefDAL.GetSourceList("1=1");
            // An empty result gives a single blank SourceModel object rather than an array. The
            // client therefore sees an object or an array depending on the row count.
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new SourceModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }

        /// <summary>
        /// 查费项部门列表
        /// </summary>
        /// <returns></returns>
        public JsonResult GetDeptList(string condition)
        {
            // The caller's condition is wrapped in parentheses so an OR inside it cannot bypass
            // the company restriction. For example, "A=1 or B=2" with company C01 becomes "(A=1 or
            // B=2) and LinkId='C01'".
            if (!string.IsNullOrEmpty(condition))
            {
                condition = "(" + condition + ") and LinkId='" + Convert.ToString(Session["COMPANYID"]) + "'";
            }
            else
            {
                // With no caller condition, departments are filtered by the session company alone.
                // A missing session value gives LinkId=''.
                condition = "LinkId='" + Convert.ToString(Session["COMPANYID"]) + "'";
            }
            // The combined condition is the only filter the DAL receives.
            List<DeptModel> lstModel = BasicDataRefDAL.GetDeptList(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new DeptModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }

        /// <summary>
        /// 查询费号信息
        /// </summary>
        /// <returns></returns>
        public JsonResult GetSourceDetail(string SourceId)
        {
            // SourceId is quoted the same way as in GetCustomContact, and a null SourceId becomes
            // SOURCEID=''.
            List<SourceDetailModel> lstModel = BasicDataRefDAL.GetSourceDetailList("SOURCEID='" + (SourceId ?? "").Replace("'", "''") + "'");
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new SourceDetailModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 查询费号信息2
        /// </summary>
        /// <returns></returns>
        public JsonResult GetSourceDetail2(string condition)
        {
            // Unlike GetSourceDetail, this variant takes a full condition string, so callers can
            // filter on any column.
            List<SourceDetailModel> lstModel = BasicDataRefDAL.GetSourceDetailList(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new SourceDetailModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 船港参照
        /// </summary> 
        /// <returns></returns>
        public JsonResult GetVoyRefList(string condition)
        {
            // The voyage list is returned only when non-empty. Otherwise the response carries
            // success false.
            List<VoyRefModel> lstModel = BasicDataRefDAL.GetVoyRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }


        /// <summary>
        /// 柜批次参照
        /// </summary> 
        /// <returns></returns>
        public JsonResult GetCtnRefList(string condition)
        {
            // Container batch rows follow the same condition-and-success pattern.
            List<CtnRefModel> lstModel = BasicDataRefDAL.GetCtnRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 柜批次参照，同时增加分派，分配功能
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>

        public JsonResult GetCtnDispList(string condition)
        {
            // This returns the same CtnRefModel type as GetCtnRefList, but from a different DAL
            // query.
            List<CtnRefModel> lstModel = BasicDataRefDAL.GetCtnDispList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }
        /// <summary>
        /// 国家参照
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCountryRefList(string condition)
        {
            // Country rows are filtered by the caller's condition.
            List<CountryModel> lstModel = BasicDataRefDAL.GetCountryRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }
        /// <summary>
        /// 货物参照
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCargoRefList(string condition)
        {
            // Cargo rows are returned as a list, or success false when there are none.
            List<CargoModel> lstModel = BasicDataRefDAL.GetCargoRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 税费查询
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCargoTax(string condition)
        {
            // This reuses CargoModel, but the rows come from the DAL's tax query.
            List<CargoModel> lstModel = BasicDataRefDAL.GetCargoTax(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }
        /// <summary>
        /// cargoiq货物参照
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCargociqRefList(string condition)
        {
            // The cargociq rows use their own model type and the same success convention.
            List<CargociqModel> lstModel = BasicDataRefDAL.GetCargociqRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }
        /// <summary>
        /// 公司参照
        /// </summary>
        /// <returns></returns>
        public JsonResult GetcompanyList(string condition)
        {
            // Company rows are filtered by the caller's condition.
            List<companyModel> lstModel = BasicDataRefDAL.GetcompanyList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 客户资料临时表
        /// </summary>
        /// <returns></returns>
        public JsonResult Getimportremind(string condition)
        {
            // The action name differs from the DAL method, GetRemindList. The response shape is
            // the same as the other lookups.
            List<RemindModel> lstModel = BasicDataRefDAL.GetRemindList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 币种参照
        /// </summary>
        /// <returns></returns>
        public JsonResult GetcurrRefList(string condition)
        {
            // Currency rows use currModel here. GetCodeCurrencyList below returns
            // CodeCurrencyModel and reports empty results differently.
            List<currModel> lstModel = BasicDataRefDAL.GetcurrRefList(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 往来单位参照
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetTrader(string condition)
        {
            // Trader rows come from GetTrader. GetPCTrader below uses a separate DAL query with
            // the same model.
            List<TraderModel> lstModel = BasicDataRefDAL.GetTrader(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 往来单位参照增加权限
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetPCTrader(string condition)
        {
            // This uses the same TraderModel and response shape as GetTrader, but a different DAL
            // method.
            List<TraderModel> lstModel = BasicDataRefDAL.GetPCTrader(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 银行账号
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetBank(string condition)
        {
            // Bank account rows are returned only when at least one matches.
            List<BankModel> lstModel = BasicDataRefDAL.GetBank(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 会计科目
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetAccitems(string condition)
        {
            // Accounting item rows come from GetAccitems.
            List<AccitemsModel> lstModel = BasicDataRefDAL.GetAccitems(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }
        /// <summary>
        /// 管理科目
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetMngAccitems(string condition)
        {
            // This uses the same AccitemsModel as GetAccitems, but the rows come from
            // GetMngAccitems.
            List<AccitemsModel> lstModel = BasicDataRefDAL.GetMngAccitems(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }
        /// <summary>
        /// 用户权限公司
        /// </summary>
        /// <param name="modName"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public ContentResult GetAuthorityRange(string modName, string USERID)
        {
            // modName and USERID go to the DAL as given, without quoting here.
            List<AuthorityRangemb> model = BasicDataRefDAL.GetAR(modName, USERID);
            AuthorityRangemb mb = null;
            // Only the first row is used. When no row exists, a default-constructed
            // AuthorityRangemb is sent, so data is never null.
            if (model.Count > 0)
                mb = model[0];
            if (mb == null)
            {
                mb = new AuthorityRangemb();
            }
            // The result is serialized with JsonConvert.Serialize and returned as a ContentResult,
            // and it also carries a message field. This differs from the Json helper used by most
            // actions.
            string JsonRes = JsonConvert.Serialize<object>(new
            {
                success = true,
                message = "查询成功",
                data = mb
            });

            return new ContentResult
            {
                Content = JsonRes
            };
        }

        /// <summary>
        /// 查询支票编号
        /// </summary>
        /// <param name="DEPTID"></param>
        /// <param name="BXGID"></param>
        /// <returns></returns>
        public JsonResult GetUnusedCHEQUENUM(string DEPTID, string BXGID)
        {
            // Both ids go to the DAL unchanged. Unlike the blank-model actions, an empty result
            // here gives success false.
            List<CHEQUENUMmb> lstModel = BasicDataRefDAL.GetUnusedCHEQUENUM(DEPTID, BXGID);
            if (lstModel.Count == 0)
            {
                return Json(new { success = false });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 查询TypeENO
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetTYPENO(string condition)
        {
            // An empty TYPENO list yields success false, otherwise the full list.
            List<WorkFlowmb> lstModel = BasicDataRefDAL.GetTYPENO(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = false });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }

        /// <summary>
        /// 审批步骤
        /// </summary>
        /// <param name="WorkFlowName"></param>
        /// <returns></returns>
       public JsonResult GetWorkFlowStep(string WorkFlowName)
       {
           // The user id is read from the request cookie through CookieConfig, not from session.
           // It is passed to the DAL together with WorkFlowName.
           string UserId = Convert.ToString(CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserId(this.Request));
           List<WorkFlowStepmb> lstModel = BasicDataRefDAL.GetWorkFlowStep(WorkFlowName, UserId);
           if(lstModel.Count==0)
           {
              return Json(new{success=false});
           }
           else
           {
              return Json(new { success = true, data = lstModel.ToList() });
           }
       }

        /// <summary>
        /// 代码参照-危险品
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCrmKeyCodeList(string condition)
        {
            // From here on, most code lists report no rows as success true with one blank model,
            // instead of success false.
            List<CrmKeyCodeModel> lstModel = BasicDataRefDAL.GetCrmKeyCodeList(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CrmKeyCodeModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 代码参照-货物属性
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeGoodsList(string condition)
        {
            // Goods attribute codes follow the same blank-model convention on empty results.
            List<CodeGoodsModel> lstModel = BasicDataRefDAL.GetCodeGoodsList(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CodeGoodsModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }

        /// <summary>
        /// 参照-枚举值
        /// </summary>
        /// <returns></returns>
        public JsonResult GetTSysEnumValueList(string condition)
        {
            // Enum values are filtered by the caller's condition. A blank TSysEnumValueDataModel
            // is sent when none match.
            List<TSysEnumValueDataModel> lstModel = BasicDataRefDAL.GetTSysEnumValueList(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new TSysEnumValueDataModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }

        /// <summary>
        /// 代码参照-卸货港
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeDisportList()
        {
            // This DAL method takes no filter, so the full port list is returned each time.
            List<CodeDisportModel> lstModel = BasicDataRefDAL.GetCodeDisportList();
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CodeDisportModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 代码参照-起运港
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeLoadportList()
        {
            // The load port list is also unfiltered.
            List<CodeLoadportModel> lstModel = BasicDataRefDAL.GetCodeLoadportList();
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CodeLoadportModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 代码参照-货物
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeGoodsTypeList()
        {
            // The goods type list comes from a parameterless DAL call.
            List<CodeGoodsTypeModel> lstModel = BasicDataRefDAL.GetCodeGoodsTypeList();
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CodeLoadportModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 代码参照-贸易
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeCtnList()
        {
            // The container code list comes from a parameterless DAL call.
            List<CodeCtnModel> lstModel = BasicDataRefDAL.GetCodeCtnList();
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CodeCtnModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }

        /// <summary>
        /// 代码参照-贸易-默认值DAT2
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCtnDisp()
        {
            // The DAL returns a single model, so null is tested instead of a count. The client
            // gets either that object or a blank one.
            CtnDispModel lstModel = BasicDataRefDAL.GetCtnDisp();
            if (lstModel == null)
            {
                return Json(new { success = true, data = new CtnDispModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel });
            }
        }

        /// <summary>
        /// 代码参照-航线
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeLaneList()
        {
            // The lane list is unfiltered, and a blank LaneModel is sent when the list is empty.
            List<LaneModel> lstModel = BasicDataRefDAL.GetCodeLaneList();
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new LaneModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 代码参照-装箱方式
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeFrtList()
        {
            // The CodeFrt list is unfiltered, and a blank model is sent on empty.
            List<CodeFrtModel> lstModel = BasicDataRefDAL.GetCodeFrtList();
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CodeFrtModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 船源-运输条款
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeBLTYPEList()
        {
            // The BLTYPE codes are unfiltered, and a blank model is sent on empty.
            List<CodeBLTYPEModel> lstModel = BasicDataRefDAL.GetCodeBLTYPEList();
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CodeBLTYPEModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 船源-运输服务
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeSERVICEList()
        {
            // The service codes are unfiltered, and a blank model is sent on empty.
            List<CodeSERVICEModel> lstModel = BasicDataRefDAL.GetCodeSERVICEList();
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CodeSERVICEModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 船源-PREFIX
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeTemplateList()
        {
            // The template codes are unfiltered, and a blank model is sent on empty.
            List<CodeTemplateModel> lstModel = BasicDataRefDAL.GetCodeTemplateList();
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CodeTemplateModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }

        /// <summary>
        /// 船源-船名参照
        /// </summary>
        /// <returns></returns>
        public JsonResult GetVesselList(string condition)
        {
            // Vessel rows are filtered by the caller's condition, and a blank VesselModel is sent
            // when none match.
            List<VesselModel> lstModel = BasicDataRefDAL.GetVesselList(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new VesselModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }

        /// <summary>
        /// 包装单位
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodePackageList()
        {
            // The package unit list is unfiltered, and a blank model is sent on empty.
            List<CodePackageModel> lstModel = BasicDataRefDAL.GetCodePackageList();
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CodePackageModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 币种
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeCurrencyList(string condition)
        {
            // Unlike GetcurrRefList, an empty result still reports success true, with a blank
            // CodeCurrencyModel.
            List<CodeCurrencyModel> lstModel = BasicDataRefDAL.GetCodeCurrencyList(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CodeCurrencyModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 往来单位联系人
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetInfoClientContactList(string condition)
        {
            // Client contacts are filtered by the raw condition, and a blank model is sent when
            // none match.
            List<InfoClientContactModel> lstModel = BasicDataRefDAL.GetInfoClientContactList(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new InfoClientContactModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }

        /// <summary>
        /// 算费科目
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCwItemList(string condition)
        {
            // Fee calculation items are filtered by the caller's condition, and a blank model is
            // sent on empty.
            List<CwItemModel> lstModel = BasicDataRefDAL.GetCwItemList(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new CwItemModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }

        /// <summary>
        /// PAYREC参照
        /// </summary>
        /// <returns></returns>
        public ContentResult GetCwAccitemsCurrencyList(string condition)
        {
            // This always reports success true, and data is an array that may be empty. Like
            // GetAuthorityRange, it is serialized with JsonConvert into a ContentResult.
            List<CwAccitemsCurrencyModel> lstModel = BasicDataRefDAL.GetCwAccitemsCurrencyList(condition);
            string JsonRes = JsonConvert.Serialize<object>(new
            {
                success = true,
                message = "查询成功",
                data = lstModel.ToList()
            });
            return new ContentResult
            {
                Content = JsonRes
            };
        }
        /// <summary>
        /// 营业部参照
        /// </summary>
        /// <returns></returns>
        public JsonResult GetOPLBList(string condition)
        {
            // OPLB rows are filtered by the condition, and a blank OPLBModel is sent when none
            // match.
            List<OPLBModel> lstModel = BasicDataRefDAL.GetOPLBList(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = true, data = new OPLBModel() });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }

        /// <summary>
        /// 会计科目带币种(查角色权限)
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCwAccitemsGl(string condition)
        {
            // Rows come from GetCwAccitemsGl. GetCwAccitemsGlAll below uses the same model but a
            // separate DAL query.
            List<CwAccitemsGlModel> lstModel = BasicDataRefDAL.GetCwAccitemsGl(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// 会计科目带币种(查询所有)
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCwAccitemsGlAll(string condition)
        {
            // This has the same shape as GetCwAccitemsGl, but calls GetCwAccitemsGlAll.
            List<CwAccitemsGlModel> lstModel = BasicDataRefDAL.GetCwAccitemsGlAll(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }
        /// <summary>
        /// 财务会计科目
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCwAccitems(string condition)
        {
            // This also returns CwAccitemsGlModel rows, from the GetCwAccitems query.
            List<CwAccitemsGlModel> lstModel = BasicDataRefDAL.GetCwAccitems(condition);
            if (lstModel.Count > 0)
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
            else
            {
                return Json(new { success = false });
            }
        }
        
        /// <summary>
        /// 取记录是否存在
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetExist(string tablename, string condition)
        {
            // The table name is bracket-quoted with any ] doubled, so a]b becomes [a]]b]. A null
            // tablename throws when Replace is called. The condition passes through
            // SqlCondition.Checked before reaching the DAL.
            int num = BasicDataRefDAL.GetExist("[" + tablename.Replace("]", "]]") + "]", SqlCondition.Checked(condition));
            // data holds the integer returned by GetExist.
            string JsonRes = JsonConvert.Serialize<object>(new
            {
                success = true,
                message = "查询成功",
                data = num
            });
            return new ContentResult
            {
                Content = JsonRes
            };
        }

        /// <summary>
        /// 取记录是否存在,两张表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetExist2(string tablename, string condition, string tablename2, string condition2)
        {
            // Each table is paired with its own condition, and each condition passes through
            // SqlCondition.Checked separately.
            int num = BasicDataRefDAL.GetExist("[" + tablename.Replace("]", "]]") + "]", SqlCondition.Checked(condition));
            // The two integers are added. For example, 2 from the first table and 3 from the
            // second give data 5.
            num = num + BasicDataRefDAL.GetExist("[" + tablename2.Replace("]", "]]") + "]", SqlCondition.Checked(condition2));
            string JsonRes = JsonConvert.Serialize<object>(new
            {
                success = true,
                message = "查询成功",
                data = num
            });
            return new ContentResult
            {
                Content = JsonRes
            };
        }

        /// <summary>
        /// 公共附件上传
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        [HttpPost]
        public ContentResult File(string FilePath)
        {
            // The response starts as a failure. Each early return serializes it after setting the
            // matching message.
            JsonResponse ret = new JsonResponse
            {
                Success = false,
                Message = ""
            };

            // Exactly one file is required, so zero or two files are both rejected here.
            if (Request.Files.Count != 1)
            {
                ret.Success = false;
                ret.Message = "请选择上传的文件";
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(ret)
                };
            }

            // The file is read from the form field named "file". A single file posted under
            // another field name passes the count check but is null here.
            HttpPostedFileBase file = Request.Files["file"];
            if (file == null)
            {
                ret.Success = false;
                ret.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(ret)
                };
            }

            // The name check runs before any directory is created or anything is written.
            if (IsBlockedUploadName(file.FileName))
            {
                ret.Success = false;
                ret.Message = "不允许上传该类型的文件";
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(ret)
                };
            }

            // FilePath is a virtual path mapped to a physical folder. If the folder is missing,
            // CreateDirectory creates it along with any missing parent folders.
            string path = Server.MapPath(FilePath);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            int length = file.ContentLength;
            // Path.GetFileName keeps only the last segment, so any directory part sent with the
            // client's file name is dropped.
            string fileName = Path.GetFileName(file.FileName);
            string userCode = CookieConfig.GetCookie_UserCode(Request);
            // The saved name is the user code, a 17-digit timestamp down to milliseconds, and the
            // original name. For example, user u1 uploading a.txt gets u1 followed by 17 digits
            // and then a.txt.
            string fileSaveName = path + "\\" + userCode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;

            // A file with the same name exists only if the same user uploaded the same name within
            // the same millisecond. It is deleted before SaveAs writes the new one.
            if (System.IO.File.Exists(fileSaveName))
            {
                System.IO.File.Delete(fileSaveName);
            }

            file.SaveAs(fileSaveName);

            // Whether the file exists after SaveAs decides which message the client gets.
            if (!System.IO.File.Exists(fileSaveName))
            {
                ret.Success = false;
                ret.Message = "没有正确上传文件";
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(ret)
                };
            }
            else
            {
                ret.Success = true;
                ret.Message = "文件上传成功";
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(ret)
                };
            }
        }

        /// <summary>
        /// Each entry is a lowercase extension with its leading dot. It is compared against the
        /// lowercased extension that IsBlockedUploadName extracts.
        /// </summary>
        private static readonly string[] BlockedUploadExtensions = { ".aspx", ".asp", ".asa", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".svc", ".cshtml", ".vbhtml", ".master", ".config", ".cer", ".soap", ".rem", ".exe", ".dll", ".bat", ".cmd", ".cs", ".vb", ".php", ".jsp" };

        private static bool IsBlockedUploadName(string name)
        {
            // A null name becomes empty. Trailing dots and spaces are trimmed because Windows
            // drops them from file names, so "x.aspx." and "x.aspx " are both checked as ".aspx".
            string fileName = Path.GetFileName(name ?? "").TrimEnd('.', ' ');
            // Any name still containing a colon is rejected before its extension is read.
            if (fileName.IndexOf(':') >= 0)
            {
                return true;
            }
            // Lowercasing makes ".ASPX" match ".aspx". A name without an extension gives an empty
            // string, which is not in the list, so it is allowed.
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            return BlockedUploadExtensions.Contains(ext);
        }

        /// <summary>
        /// 取字段名
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetField(string tablename, string condition)
        {
            // The query takes at most one row with all columns from the bracket-quoted table,
            // which is quoted the same way as in GetExist.
            StringBuilder strSqlBilder = new StringBuilder();
            strSqlBilder.Append("SELECT ");
            strSqlBilder.Append(" top 1 *  ");
            strSqlBilder.Append(" from [" + tablename.Replace("]", "]]") + "] ");
            // When the condition is empty, no WHERE clause is added, so the first row of the table
            // is returned.
            if (!string.IsNullOrEmpty(condition))
            {
                strSqlBilder.Append(" where " + SqlCondition.Checked(condition));
            }

            // The whole SQL text is sent as the single input parameter @sSQL to the stored
            // procedure sMsExesqlQry.
            List<CustomDbParamter> lstParams = new List<CustomDbParamter>();
            CustomDbParamter paramInput = new CustomDbParamter();
            paramInput.ParameterName = "@sSQL";
            paramInput.DbType = System.Data.DbType.String;
            paramInput.Direction = System.Data.ParameterDirection.Input;
            paramInput.Value = strSqlBilder.ToString();
            lstParams.Add(paramInput);

            DBDataSetResult dst = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstParams, "Result_Set");

            // "Result_Set" must match the table name given to GetMsSqlPrcDataSet, so the report
            // helper can find the rows in the returned data set.
            string JsonRes = RptHelper.GetRptJsonResult(0, 1, dst, "Result_Set", true, null, "");

            return new ContentResult
            {
                Content = JsonRes
            };
        }


        /// <summary>
        /// 查费项组列表
        /// </summary>
        /// <returns></returns>
        public JsonResult GetEXPLAN(string condition)
        {
            // Explan detail rows are returned as a list, or success false when none match.
            List<CalbeRo.MvcShipping.Models.MsCtExplan.MsCtExplanDetail> lstModel = BasicDataRefDAL.GetEXPLAN(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = false });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
        /// <summary>
        /// 查系统枚举值列表
        /// </summary>
        /// <returns></returns>
        public JsonResult GeneralSelect(string condition)
        {
           // General enum rows follow the same success-false-on-empty convention as GetEXPLAN.
           List<GeneralModel> lstModel = BasicDataRefDAL.GeneralSelect(condition);
            if (lstModel.Count == 0)
            {
                return Json(new { success = false });
            }
            else
            {
                return Json(new { success = true, data = lstModel.ToList() });
            }
        }
    }
}
