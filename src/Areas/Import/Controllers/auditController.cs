/*
 * Serves the foreign-trade pre-audit pages and their save and lookup endpoints. Save takes a head
 * record plus five pairs of JSON lists (receipts, cargo, application states, status tracks, track
 * bodies), each pair holding rows to insert or update and rows to delete. It stamps modifier
 * details, sets the operation type from opstatus, passes everything to one
 * ModelObjectRepository.Save call, then reloads the head by contract number and returns it as
 * JSON. The two list endpoints return status-track and track-body rows for a caller-supplied
 * condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.Import.DAL.GARTADOR;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Core;

using HcUtility.Comm;
using CalbeRo.Areas.Import.Models.audit;
using CalbeRo.Areas.Import.DAL.audit;
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.Areas.Import.Models;
using CalbeRo.Areas.Import.Models.create;
using CalbeRo.Areas.CommMng.DAL;
using System.Data;

namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class auditController : Controller
    {
        /// <summary>
        /// 预校验预审页面(外贸)
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }


        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 数据保存类
        /// </summary>
        /// <param name="opstatus">操作类型</param>
        /// <param name="data">对象单据数据</param>
        /// <param name="CargoBody">商品表体新增数据</param>
        /// <param name="CargoDelBody">商品表体删除数据</param>
        /// <param name="Receiptbody">回执表体新增数据</param>
        /// <param name="Receiptdelbody">回执表体删除数据</param>
        /// <param name="AppstateBody">申报状态新增数据</param>
        /// <param name="AppstateDelBody">申报状态删除数据</param>
        /// <param name="AuditStatus">状态轨迹新增数据</param>
        /// <param name="AuditStatusDel">状态轨迹删除数据</param>
        /// <param name="AuditStatusBody">轨迹表体新增数据</param>
        /// <param name="AuditStatusDelBody">轨迹表体删除数据</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string CargoBody, string CargoDelBody, string Receiptbody, string Receiptdelbody, string AppstateBody, string AppstateDelBody,string AuditStatus, string AuditStatusDel, string AuditStatusBody, string AuditStatusDelBody)
        {
            //数据对象
            auditmb model = JsonConvert.Deserialize<auditmb>(data);
            // Each JSON argument is deserialized on its own, so one bad list stops the whole save
            // before anything is written.
            List<Receiptmb> Receiptupdate = JsonConvert.Deserialize<List<Receiptmb>>(Receiptbody);
            List<Receiptmb> Receiptdelete = JsonConvert.Deserialize<List<Receiptmb>>(Receiptdelbody);
            List<Cargomb> Cargoupdate = JsonConvert.Deserialize<List<Cargomb>>(CargoBody);
            List<Cargomb> Cargodelete = JsonConvert.Deserialize<List<Cargomb>>(CargoDelBody);

            List<Appstatemb> Appstateupdate = JsonConvert.Deserialize<List<Appstatemb>>(AppstateBody);
            List<Appstatemb> Appstatedelete = JsonConvert.Deserialize<List<Appstatemb>>(AppstateDelBody);

            List<AuditStatusmb> AuditStatusU = JsonConvert.Deserialize<List<AuditStatusmb>>(AuditStatus);
            List<AuditStatusmb> AuditStatusD = JsonConvert.Deserialize<List<AuditStatusmb>>(AuditStatusDel);
            List<AuditStatus_Bodymb> AuditStatusBodyU = JsonConvert.Deserialize<List<AuditStatus_Bodymb>>(AuditStatusBody);
            List<AuditStatus_Bodymb> AuditStatusBodyD = JsonConvert.Deserialize<List<AuditStatus_Bodymb>>(AuditStatusDelBody);


            // The guard tests the raw string, not the list. Inside the loop only rows whose
            // MODIFIEDTIME or MODIFIEDUSER already holds a value are overwritten, so rows sent
            // with blanks keep their blanks.
            if (AuditStatus != "")
            {
                foreach (AuditStatusmb s in AuditStatusU)
                {
                    // Format "G" is the current culture's short date plus long time, the same text
                    // DateTime.ToString() gives for the head's MODIFIEDTIME.
                    if (!string.IsNullOrEmpty(s.MODIFIEDTIME)) s.MODIFIEDTIME = DateTime.Now.ToString("G");
                    // Track rows take the user name from the request cookie through CookieConfig,
                    // while the head below takes it from Session["SHOWNAME"].
                    if (!string.IsNullOrEmpty(s.MODIFIEDUSER)) s.MODIFIEDUSER = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserName(this.Request);
                }

            }
            // The track-body rows get the same treatment as the status-track rows above: only
            // fields that already hold a value are refreshed.
            if (AuditStatusBody != "")
            {
                foreach (AuditStatus_Bodymb s in AuditStatusBodyU)
                {
                    if (!string.IsNullOrEmpty(s.MODIFIEDTIME)) s.MODIFIEDTIME = DateTime.Now.ToString("G");
                    if (!string.IsNullOrEmpty(s.MODIFIEDUSER)) s.MODIFIEDUSER = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserName(this.Request);
                }
            }

            


            //设置数据状态
            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Insert; //增加
                model.ModelUIStatus = "I";
                // Adding always replaces any client-sent ContractNo with a new number from
                // PubSysDAL.GetBillNo("0201"). The reload at the end then finds the newly numbered
                // record.
                model.ContractNo = PubSysDAL.GetBillNo("0201");
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update; //编辑
                model.ModelUIStatus = "E";
            }
            else
            {
                // Any other opstatus, including null or empty, is treated as a delete of the head.
                model.DbOperationType = DbOperationType.Delete; //删除
            }
            ModelObjectRepository mdb = new ModelObjectRepository();
            // This requires SHOWNAME in the session. Without it, ToString throws before the
            // repository is called.
            model.MODIFIEDUSER = Session["SHOWNAME"].ToString();
            model.MODIFIEDTIME = DateTime.Now.ToString();

            //保存数据
            DBResult rs = mdb.Save(model, ModelObjectConvert<Receiptmb>.ToModelObjectList(Receiptupdate), ModelObjectConvert<Receiptmb>.ToModelObjectList(Receiptdelete), ModelObjectConvert<Cargomb>.ToModelObjectList(Cargoupdate), ModelObjectConvert<Cargomb>.ToModelObjectList(Cargodelete), ModelObjectConvert<Appstatemb>.ToModelObjectList(Appstateupdate), ModelObjectConvert<Appstatemb>.ToModelObjectList(Appstatedelete), ModelObjectConvert<AuditStatusmb>.ToModelObjectList(AuditStatusU), ModelObjectConvert<AuditStatusmb>.ToModelObjectList(AuditStatusD), ModelObjectConvert<AuditStatus_Bodymb>.ToModelObjectList(AuditStatusBodyU), ModelObjectConvert<AuditStatus_Bodymb>.ToModelObjectList(AuditStatusBodyD));


            //返回结果
            JsonResponse result = new JsonResponse { Success = rs.Success, Message = rs.Message, Data = XXHDAL.GetData("M.ContractNo='" + (model.ContractNo ?? "").Replace("'", "''") + "'") };
            // The repository Save call above takes its lists in a fixed order: receipts, cargo,
            // app states, status tracks, track bodies, each as update then delete. The response
            // carries its Success and Message plus the head reloaded by ContractNo. Single quotes
            // are doubled so the value stays one SQL literal, and a null number becomes an empty
            // string.
            ContentResult cr = new ContentResult { Content = JsonConvert.Serialize(result) };
            return cr;
        }

        #region 清单状态轨迹

        /// <summary>
        /// 获取列表数据(外贸)
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetAuditStatusList(string condition)
        {
            string condi = condition;
            // The condition goes to auditDAL unchanged. There is no paging, so Total is the full
            // row count.
            List<AuditStatusmb> list = auditDAL.GetAuditStatusList(condi);
            string jsonstring = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                Total = list.Count,
                Data = list.ToList()
            });
            ContentResult cr = new ContentResult { Content = jsonstring };
            return cr;
        }

        /// <summary>
        /// 获取轨迹表体数据列表(外贸)
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetAuditStatusBodyList(string condition)
        {
            string condi = condition;
            // This works like GetAuditStatusList but reads track-body rows.
            List<AuditStatus_Bodymb> list = auditDAL.GetAuditStatusBodyList(condi);
            string jsonstring = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                Total = list.Count,
                Data = list.ToList()
            });
            ContentResult cr = new ContentResult { Content = jsonstring };
            return cr;
        }


        #endregion
    }
}
