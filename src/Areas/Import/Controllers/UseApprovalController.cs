/*
 * Handles a use-approval record with a master object and three child collections: receipts, app
 * states and cargo. Save deserializes the JSON body strings and picks insert, update or delete
 * from opstatus. It then stamps the session user and the current time, writes everything in one
 * repository call, and answers with the record reloaded by contract number. The other actions
 * return JSON lookups: GetAppCargo and Getused return a single row, and GetHTState returns a
 * capped list of state rows.
 */
using CalbeRo.Areas.Import.DAL.GARTADOR;
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.Import.Models.UseApp;
using CalbeRo.Areas.Import.DAL.approval;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class UseApprovalController : Controller
    {
        // GET: Import/UseApproval
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult Save(string opstatus, string data, string Receiptbody, string Receiptdelbody, string AppstateBody, string AppstateDelBody, string CargoBody, string CargoDelBody)
        {
            // Each body parameter is a JSON string, and the master plus six child lists are
            // deserialized up front. Receipts, app states and cargo each come as a pair: one list
            // to save and one list to delete.
            UseAppmb Mbargin = JsonConvert.Deserialize<UseAppmb>(data);
            List<Receiptmb> receiptmblist = JsonConvert.Deserialize<List<Receiptmb>>(Receiptbody);
            List<Receiptmb> receiptdelmblist = JsonConvert.Deserialize<List<Receiptmb>>(Receiptdelbody);
            List<Appstatemb> appstatemblist = JsonConvert.Deserialize<List<Appstatemb>>(AppstateBody);
            List<Appstatemb> appstatedelmblist = JsonConvert.Deserialize<List<Appstatemb>>(AppstateDelBody);
            List<Cargomb> cargomblist = JsonConvert.Deserialize<List<Cargomb>>(CargoBody);
            List<Cargomb> cargodelmblist = JsonConvert.Deserialize<List<Cargomb>>(CargoDelBody);
            //ModelUIStatus  数据对象页面状态
            if (opstatus == "add")
            {
                Mbargin.DbOperationType = DbOperationType.Insert;

                Mbargin.ModelUIStatus = "I";
                Mbargin.ContractNo = PubSysDAL.GetBillNo("0201");
            }
            else if (opstatus == "edit")
            {
                Mbargin.DbOperationType = DbOperationType.Update;
                Mbargin.ModelUIStatus = "E";
            }
            else
            {
                Mbargin.DbOperationType = DbOperationType.Delete;
            }
            ModelObjectRepository Mymodel = new ModelObjectRepository();
            // Requires a SHOWNAME session value. If it is absent, ToString throws before anything
            // is saved.
            Mbargin.MODIFIEDUSER = Session["SHOWNAME"].ToString();
            Mbargin.MODIFIEDTIME = DateTime.Now.ToString();
            // The master goes first, then the save/delete pairs in the order receipt, app state,
            // cargo, all passed in one call.
            DBResult result = Mymodel.Save(Mbargin, receiptmblist.ToModelObjectList(), receiptdelmblist.ToModelObjectList(), appstatemblist.ToModelObjectList(), appstatedelmblist.ToModelObjectList(), cargomblist.ToModelObjectList(), cargodelmblist.ToModelObjectList());
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = XXHDAL.GetData("M.ContractNo='" + (Mbargin.ContractNo ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }

        public ContentResult GetAppCargo(string app_id,string cargo_id)
        {
            AppCargomb buidrow = null;
            List<AppCargomb> buidlist = XXHDAL.GetAppCargo(app_id, cargo_id);
            // Only the first match is used. No match yields an empty AppCargomb, so success is
            // reported as true either way.
            if (buidlist.Count > 0) buidrow = buidlist[0];
            if (buidrow == null)
            {
                buidrow = new AppCargomb();
            }
            string json = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                buidrow = buidrow
            });
            return new ContentResult { Content = json };
        }

        public ContentResult GetHTState(string contractno)
        {
            List<HTStatemb> buidlist = XXHDAL.GetHTState(contractno);

            // totalcount counts every row, while rows holds at most the first 500. Skip(0) leaves
            // the sequence unchanged.
            var take = buidlist.Skip(0).Take(500);
            String json = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalcount = buidlist.Count,
                rows = take.ToList()
            });
            return new ContentResult { Content = json };
        }

        public ContentResult Getused(string cargo_id)
        {
            HTmb buidrow = null;
            List<HTmb> buidlist = approvalDAL.Getused(cargo_id);
            // Uses the same first-row-or-empty rule as GetAppCargo, here read through approvalDAL.
            if (buidlist.Count > 0) buidrow = buidlist[0];
            if (buidrow == null)
            {
                buidrow = new HTmb();
            }
            string json = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                buidrow = buidrow
            });
            return new ContentResult { Content = json };
        }
    }
}
