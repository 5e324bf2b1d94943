/*
 * Backs the foreign-trade pre-entry declaration pages. Save writes one head with its added and
 * deleted cargo rows. SaveList updates many heads from one JSON array, pairing each head with the
 * cargo row that shares its cgid. GetDataList reads all matching rows through XXHDAL and pages
 * them in memory. After saving, a head is reloaded by contract number so the client sees stored
 * values.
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
using CalbeRo.Areas.Import.Models.create;
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.Areas.CommMng.DAL;
using System.Data;

namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class createController : Controller
    {
        /// <summary>
        /// 预录入制作申报(外贸)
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
        /// Takes the head as JSON plus one cargo list to insert or update and one to delete.
        /// opstatus picks insert, update or delete.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string CargoBody, string CargoDelBody)
        {
            //数据对象
            createmb model = JsonConvert.Deserialize<createmb>(data);

            //进单商品表
            List<Cargomb> Cargoupdate = JsonConvert.Deserialize<List<Cargomb>>(CargoBody);
            List<Cargomb> Cargodelete = JsonConvert.Deserialize<List<Cargomb>>(CargoDelBody);

            // The modifier is stamped before the operation type is chosen, so deletes carry it
            // too. This requires SHOWNAME in the session.
            model.MODIFIEDUSER = Session["SHOWNAME"].ToString();
            model.MODIFIEDTIME = DateTime.Now.ToString();


            //设置数据状态
            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Insert; //增加
                model.ModelUIStatus = "I";
                // Only an empty Mainstate on add defaults to "0". A null Mainstate is left as
                // sent.
                if(model.Mainstate == "")
                {
                    model.Mainstate = "0";
                }
                // New heads always get a fresh ContractNo from GetBillNo("0201"), overriding any
                // value sent by the client.
                model.ContractNo = PubSysDAL.GetBillNo("0201");
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update; //编辑
                model.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than add or edit becomes a delete.
                model.DbOperationType = DbOperationType.Delete; //删除
            }

            //保存数据
            ModelObjectRepository mdb = new ModelObjectRepository();
            DBResult rs = mdb.Save(model,  ModelObjectConvert<Cargomb>.ToModelObjectList(Cargoupdate), ModelObjectConvert<Cargomb>.ToModelObjectList(Cargodelete));


            //返回结果
            JsonResponse result = new JsonResponse { Success = rs.Success, Message = rs.Message, Data = XXHDAL.GetData("M.ContractNo='" + (model.ContractNo ?? "").Replace("'", "''") + "'") };
            // The response echoes the save result and reloads the head by ContractNo, with quotes
            // doubled and null treated as empty.
            ContentResult cr = new ContentResult { Content = JsonConvert.Serialize(result) };
            return cr;
        }
        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SaveList(string data)
        {

            // The same JSON array is read twice: once as heads, once as cargo rows. Each element
            // therefore supplies both the head fields and its cargo fields.
            List<createmb> model = JsonConvert.Deserialize<List<createmb>>(data);
            List<Create_Cargomb> Cargob = JsonConvert.Deserialize<List<Create_Cargomb>>(data);
            foreach(Create_Cargomb item in Cargob)
            {
                // The cargo row's id is taken from cgid so the repository can match the existing
                // cargo row.
                item.id = item.cgid;
            }
            DBResult rs = new DBResult();
            // failed keeps the first failing result while the loop goes on saving the remaining
            // heads.
            DBResult failed = null;

            List<HcUtility.Core.ModelObjectBillHead> model2 = ModelHeadConvert<createmb>.ToModelObjectList(model);
                    foreach (createmb m in model)
                    {
                        // Each head is saved through its own repository instance.
                        ModelObjectRepository mdb = new ModelObjectRepository();

                        List<Create_Cargomb> Cargoupdate = new List<Create_Cargomb>();
                        List<Create_Cargomb> Cargodelete = new List<Create_Cargomb>();
                        #region WHILE

                        // Only the first cargo row whose cgid matches the head is taken, so each
                        // head updates at most one cargo row. The delete list always stays empty.
                        foreach (Create_Cargomb Cbody in Cargob)
                        {
                            if (Cbody.cgid == m.cgid)
                            {
                                Cargoupdate.Add(Cbody);
                                break;
                            }
                        }
                        #endregion
                        // Every head in the batch is saved as an update, whatever state the client
                        // sent.
                        m.DbOperationType = DbOperationType.Update; //编辑
                        m.ModelUIStatus = "E";
                        m.MODIFIEDUSER = Session["SHOWNAME"].ToString();
                        m.MODIFIEDTIME = DateTime.Now.ToString();
                        rs = mdb.Save(m, ModelObjectConvert<Create_Cargomb>.ToModelObjectList(Cargoupdate), ModelObjectConvert<Create_Cargomb>.ToModelObjectList(Cargodelete));
                        if (!rs.Success && failed == null)
                        {
                            failed = rs;
                        }
                    }
                    // If any save failed, the first failure is reported. Otherwise the last result
                    // is. An empty array returns a freshly constructed DBResult.
                    if (failed != null)
                    {
                        rs = failed;
                    }
            
                //返回结果
                JsonResponse result = new JsonResponse { Success = rs.Success, Message = rs.Message };
                ContentResult cr = new ContentResult { Content = JsonConvert.Serialize(result) };
                return cr;
        }
        /// <summary>
        /// 获取列表数据(外贸)
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">结束行</param>
        /// <param name="sort">排序方式</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // XXHDAL applies condition and sort, and paging happens here in memory. For example,
            // start 20 and limit 10 over 35 rows return rows 21 to 30 with Total 35.
            List<XXHmb> list = XXHDAL.GetDataList(condition, sort);
            var data = list.Skip(start).Take(limit);
            string jsonstring = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                Total = list.Count,
                Data = data.ToList()
            });
            ContentResult cr = new ContentResult { Content = jsonstring };
            return cr;
        }
    }
}
