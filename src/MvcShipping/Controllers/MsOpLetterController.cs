/*
 * Handles letter records for shipping jobs. Each letter is an MsOpLetter header plus one typed
 * detail record (yard, truck, surrender or change) that shares the header's LE_ID. Read actions
 * pass a caller-supplied condition to MsOpLetterDAL and return JSON with success, message and
 * data. Save actions deserialize the header and the detail from JSON strings and mark both for
 * insert, update or delete according to opstatus. They save the header first, save the detail only
 * if that succeeded, then reload the record for the response. The truck-dispatch saves also draw a
 * bill number from the land-transport numbering settings and write a vehicle job record linked
 * back to the letter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.MvcShipping.DAL;
using CalbeRo.MvcShipping.Models.MsOpLetter;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpAire;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.Areas.TruckMng.DAL.MsRptPcHeadEdit;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;

namespace CalbeRo.MvcShipping.Controllers
{

    #region 派车单
    /// <summary>
    /// 派车单
    /// </summary>
    [JsonRequestBehavior]
    public class MsOpLetterController : Controller
    {
        /// <summary>
        /// Index and the other parameterless actions below only render their views; those pages get
        /// their data from the JSON actions further down.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult PcLSEdit()
        {
            return View();
        }

        #region 海运出口
        public ActionResult YardEdit()
        {
            return View();
        }

        public ActionResult TruckEdit()
        {
            return View();
        }

        public ActionResult TruckView()
        {
            return View();
        }

        public ActionResult TruckLSEdit()
        {
            return View();
        }

        #endregion

        #region 电放
        public ActionResult SurEdit()
        {
            return View();
        }
        #endregion

        #region 更改通知
        public ActionResult ChangeEdit()
        {
            return View();
        }
        #endregion

        #region 获取操作文件列表
        /// <summary>
        /// 获取操作文件列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetListData(int start, int limit, string sort, string condition)
        {


            #region 获取数据集
            List<MsOpLetter> list = MsOpLetterDAL.GetDataList(condition);
            // Paging happens in memory after the DAL returns every matching row, so start and
            // limit are row offsets into that full list. With 45 matches, start 20 and limit 20
            // return rows 21 to 40. A start past the end gives an empty page rather than an error.
            var data = list.Skip(start).Take(limit);
            #endregion

            #region 序列化输出json类型数据-返回list数据-根据查询出现的数据总的数量生成对应的列表
            // totalCount is taken from the unpaged list. In the example above the grid still sees
            // 45, while data holds only the current page.
            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, data = data.ToList() });
            #endregion

            return new ContentResult() { Content = json };
        }
        #endregion

        #region 获取操作文件详细信息
        public ContentResult GetData(string condition)
        {
            // Holds the first matching header, or stays null when the condition matches nothing.
            // The response still reports success in that case, with data null.
            MsOpLetter list = null;

            #region 获取数据集
            List<MsOpLetter> data = MsOpLetterDAL.GetDataList(condition);
            if (data.Count > 0)
            {
                // Only the first row is used and any further matches are dropped, so the condition
                // has to single out one letter.
                list = data[0];
            }
            #endregion

            #region 序列化输出json类型数据
            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = list });
            #endregion

            return new ContentResult() { Content = json };
        }

        public ContentResult GetYardData(string condition)
        {
            // Same first-row-or-null pattern as GetData, but over the yard detail rows returned by
            // GetYardList.
            MsOpLetterYard list = null;

            #region 获取数据集
            List<MsOpLetterYard> data = MsOpLetterDAL.GetYardList(condition);
            if (data.Count > 0)
            {
                list = data[0];
            }
            #endregion

            #region 序列化输出json类型数据
            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = list });
            #endregion

            return new ContentResult() { Content = json };
        }

        /// <summary>
        /// 获取派车单列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetTruckList(string condition)
        {
            #region 获取数据集
            // Unlike GetListData, the truck list is returned whole with no paging, so totalCount
            // equals the number of rows sent.
            List<MsOpLetterTruck> list = MsOpLetterDAL.GetTruckList(condition);
            #endregion

            #region 序列化输出json类型数据-返回list数据-根据查询出现的数据总的数量生成对应的列表
            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, data = list.ToList() });
            #endregion

            return new ContentResult() { Content = json };
        }

        public ContentResult GetTruckData(string condition)
        {
            // Reuses GetTruckList and keeps only its first row; null data with success true means
            // no truck detail matched.
            MsOpLetterTruck list = null;

            #region 获取数据集
            List<MsOpLetterTruck> data = MsOpLetterDAL.GetTruckList(condition);
            if (data.Count > 0)
            {
                list = data[0];
            }
            #endregion

            #region 序列化输出json类型数据
            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = list });
            #endregion

            return new ContentResult() { Content = json };
        }

        public ContentResult GetSurData(string condition)
        {
            // First surrender detail row for the condition, or null when there is none.
            MsOpLetterSur list = null;

            #region 获取数据集
            List<MsOpLetterSur> data = MsOpLetterDAL.GetSurList(condition);
            if (data.Count > 0)
            {
                list = data[0];
            }
            #endregion

            #region 序列化输出json类型数据
            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = list });
            #endregion

            return new ContentResult() { Content = json };
        }

        public ContentResult GetChangeData(string condition)
        {
            // First change-notice detail row for the condition, or null when there is none.
            MsOpLetterChange list = null;

            #region 获取数据集
            List<MsOpLetterChange> data = MsOpLetterDAL.GetChangeList(condition);
            if (data.Count > 0)
            {
                list = data[0];
            }
            #endregion

            #region 序列化输出json类型数据
            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = list });
            #endregion

            return new ContentResult() { Content = json };
        }
        #endregion

        #region 保存数据   
        /// <summary>
        ///保存数据
        /// </summary>
        /// <returns></returns>
        public ContentResult SaveYard(string opstatus, string data, String body)
        {
            // data carries the header and body carries the yard detail. Both arrive as JSON
            // strings and are bound before opstatus is examined.
            MsOpLetter list = JsonConvert.Deserialize<MsOpLetter>(data);
            MsOpLetterYard bsList = JsonConvert.Deserialize<MsOpLetterYard>(body);
            string id = "";

            // opstatus is compared with exact lowercase strings, so a value such as "Add" or
            // "EDIT" matches neither test and takes the final branch.
            if (opstatus == "add")
            {
                // On add, a new GUID becomes LE_ID on both header and detail. That shared key ties
                // the two rows together and lets GetData find the letter again after saving.
                id = Guid.NewGuid().ToString();
                list.LE_ID = id;
                bsList.LE_ID = id;
                // LETTERNAME is stamped by the save action, not taken from the client, so each
                // Save method writes its own letter kind on insert.
                list.LETTERNAME = "入货通知";
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                list.DbOperationType = DbOperationType.Insert;
                bsList.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                // On edit the key comes from the posted header, so the client must send back the
                // LE_ID it received; the detail's LE_ID is used as posted.
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Update;
                // ModelUIStatus "E" is set only on edit; on add and delete it keeps whatever value
                // was deserialized.
                list.ModelUIStatus = "E";
                bsList.DbOperationType = DbOperationType.Update;
                bsList.ModelUIStatus = "E";

            }
            else
            {
                // Any opstatus other than add or edit, including null, lands here and marks both
                // rows for deletion.
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Delete;
                bsList.DbOperationType = DbOperationType.Delete;
            }

            // UpdateTime is set for every operation, including delete, in the server culture's
            // default date-time text format.
            list.UpdateTime = System.DateTime.Now.ToString();

            ModelObjectDB db = new ModelObjectDB();

            // The header is saved first and the detail save below runs only when this succeeds. A
            // failed header save leaves the detail untouched, and its message is what the client
            // receives.
            DBResult result = db.Save(list, "");
            string billno = list.BSNO;

            if (result.Success)
            {
                result = db.Save(bsList, "");
            }

            // The response reloads the letter by LE_ID, doubling any single quote so the value
            // stays one SQL string literal. For example, an id of ab'c becomes LE_ID='ab''c'.
            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpLetterDAL.GetData("LE_ID='" + (id ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }

        public ContentResult SaveTruck(string opstatus, string data, String body)
        {
            MsOpLetter list = JsonConvert.Deserialize<MsOpLetter>(data);
            MsOpLetterTruck bsList = JsonConvert.Deserialize<MsOpLetterTruck>(body);
            string id = "";

            // Same three branches as SaveYard; the add path also stamps INPUTBY on the truck
            // detail.
            if (opstatus == "add")
            {
                id = Guid.NewGuid().ToString();
                list.LE_ID = id;
                bsList.LE_ID = id;
                list.LETTERNAME = "派车通知";
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                // INPUTBY records the display name held in Session under SHOWNAME;
                // Convert.ToString turns a missing session entry into an empty string rather than
                // null.
                bsList.INPUTBY = System.Convert.ToString(Session["SHOWNAME"]);
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                list.DbOperationType = DbOperationType.Insert;
                bsList.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Update;
                list.ModelUIStatus = "E";
                bsList.DbOperationType = DbOperationType.Update;
                bsList.ModelUIStatus = "E";

            }
            else
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Delete;
                bsList.DbOperationType = DbOperationType.Delete;
            }
            // An empty TRUCKFEE from the form is turned into null, so the column is written as
            // null rather than an empty string; any other text passes through unchanged.
            if (bsList.TRUCKFEE == "")
                bsList.TRUCKFEE = null;
            list.UpdateTime = System.DateTime.Now.ToString();

            ModelObjectDB db = new ModelObjectDB();

            // Same ordering as SaveYard: the truck detail is written only after the header save
            // reports success.
            DBResult result = db.Save(list, "");
            string billno = list.BSNO;


            if (result.Success)
            {
                result = db.Save(bsList, "");


            }



            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpLetterDAL.GetData("LE_ID='" + (id ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }

        public ContentResult SaveBLTruck(string opstatus, string data, String body)
        {
            // Same add, edit and delete handling as SaveTruck, but the response data comes from
            // GetTruckData instead of GetData.
            MsOpLetter list = JsonConvert.Deserialize<MsOpLetter>(data);
            MsOpLetterTruck bsList = JsonConvert.Deserialize<MsOpLetterTruck>(body);
            string id = "";

            if (opstatus == "add")
            {
                id = Guid.NewGuid().ToString();
                list.LE_ID = id;
                bsList.LE_ID = id;
                list.LETTERNAME = "派车通知";
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                bsList.INPUTBY = System.Convert.ToString(Session["SHOWNAME"]);
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                list.DbOperationType = DbOperationType.Insert;
                bsList.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Update;
                list.ModelUIStatus = "E";
                bsList.DbOperationType = DbOperationType.Update;
                bsList.ModelUIStatus = "E";

            }
            else
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Delete;
                bsList.DbOperationType = DbOperationType.Delete;
            }

            list.UpdateTime = System.DateTime.Now.ToString();
            // Before saving, the detail's TRUCK and BSNO are copied from the header's HEAD_TO and
            // BSNO. Whatever the client posted in those two detail fields is replaced for every
            // operation.
            bsList.TRUCK = list.HEAD_TO;
            bsList.BSNO = list.BSNO;

            ModelObjectDB db = new ModelObjectDB();

            DBResult result = db.Save(list, "");
            string billno = list.BSNO;


            if (result.Success)
            {
                result = db.Save(bsList, "");


            }



            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpLetterDAL.GetTruckData("LE_ID='" + (id ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }

        public ContentResult SaveLSTruck(string opstatus, string data, String body, string oplb)
        {
            MsOpLetter list = JsonConvert.Deserialize<MsOpLetter>(data);
            // Here body binds to ValreRelPcHead_WFSDEdit instead of MsOpLetterTruck. That record
            // is linked to the letter through RefBillNose rather than LE_ID.
            ValreRelPcHead_WFSDEdit bsList = JsonConvert.Deserialize<ValreRelPcHead_WFSDEdit>(body);
            string id = "";
            string billno = "";

            // On add, the letter gets a new GUID. The job gets a bill number, user and
            // organisation from cookies, an entry time and a fresh gId, and its PGid is set equal
            // to that gId.
            if (opstatus == "add")
            {
                id = Guid.NewGuid().ToString();
                list.LE_ID = id;
                bsList.RefBillNose = id;
                list.LETTERNAME = "派车通知";
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();

                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                list.DbOperationType = DbOperationType.Insert;
                bsList.DbOperationType = DbOperationType.Insert;

                // The numbering settings are looked up by the land-transport category name for the
                // company held in Session under COMPANYID. BILLTYPE is then overridden on the
                // returned object before the number is generated.
                SysBillNoSet defintion = MsSysBillNoSetDAL.GetData("OPLBNAME='陆运'", System.Convert.ToString(Session["COMPANYID"]), "");
                defintion.BILLTYPE = "0111";

                // GetBillNo receives the current date as yyyy-MM-dd and the current month as
                // yyyy-MM. The result is kept in billno because the response looks the job up by
                // that number.
                billno = MsSysBillNoSetDAL.GetBillNo(defintion, System.DateTime.Now.ToString("yyyy-MM-dd"), System.DateTime.Now.ToString("yyyy-MM"), "", "");

                bsList.BillNo = billno;
                bsList.DbOperationType = DbOperationType.Insert;
                bsList.ModelUIStatus = "I";

                bsList.UserCode = CookieConfig.GetCookie_UserCode(Request);
                bsList.UserName = CookieConfig.GetCookie_UserName(Request);

                bsList.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                bsList.OrgName = CookieConfig.GetCookie_OrgName(Request);

                bsList.LrDate = System.DateTime.Now.ToString();
                // gId is "PC_" followed by the GUID in N format (32 hex digits, no hyphens),
                // upper-cased, so every gId generated here is 35 characters long.
                bsList.gId = "PC_" + System.Guid.NewGuid().ToString("N").ToUpper();
                bsList.PGid = bsList.gId;
            }
            else if (opstatus == "edit")
            {
                // On edit and del the bill number comes from the posted job, so the client must
                // send back BillNo for the response lookup to find the record.
                id = list.LE_ID;
                billno = bsList.BillNo;
                list.DbOperationType = DbOperationType.Update;
                list.ModelUIStatus = "E";
                bsList.DbOperationType = DbOperationType.Update;
                bsList.ModelUIStatus = "E";

            }
            else if (opstatus == "del")
            {
                id = list.LE_ID;
                billno = bsList.BillNo;
                list.DbOperationType = DbOperationType.Delete;
                bsList.DbOperationType = DbOperationType.Delete;
            }

            // When opstatus is not add, edit or del, none of the branches above run. id and billno
            // stay empty, and both objects keep whatever operation type they were deserialized
            // with.
            list.UpdateTime = System.DateTime.Now.ToString();

            // The job's customer name and reference number always follow the header's HEAD_TO and
            // BSNO, whatever the client posted for them.
            bsList.F_CustomerName = list.HEAD_TO;
            bsList.RefBillNo = list.BSNO;

            // For sea or air export, DstArea and DetiNation are rebuilt from the job's own
            // CustName and FactoryAddr. For any other oplb, including null, the posted values are
            // kept.
            if (oplb == "海运出口" || oplb == "空运出口")
            {
                bsList.DstArea = bsList.CustName;
                bsList.DetiNation = bsList.FactoryAddr;
            }

            ModelObjectDB db = new ModelObjectDB();

            // The job row is saved only if the letter header saved, and the response reports
            // whichever of the two saves ran last.
            DBResult result = db.Save(list, "");
            string billno1 = list.BSNO;


            if (result.Success)
            {
                result = db.Save(bsList, "");


            }



            // Unlike the other saves, the reload goes through MsRptPcHeadEditDAL by BillNo, with
            // single quotes doubled as in SaveYard.
            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsRptPcHeadEditDAL.GetWFSDData("BillNo='" + (billno ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }

        /// <summary>
        /// bs binds to MsOpSeae, whose VESSEL, VOYNO, ETD, MBLNO, CUSTOMERNAME and BSNO feed the
        /// generated job; oplb defaults to sea export and is stored on that job.
        /// </summary>
        public ContentResult SavePC(string opstatus, string data, String body, String bs, string oplb = "海运出口")
        {
            MsOpLetter list = JsonConvert.Deserialize<MsOpLetter>(data);
            MsOpLetterTruck bsList = JsonConvert.Deserialize<MsOpLetterTruck>(body);
            MsOpSeae bsInfo = JsonConvert.Deserialize<MsOpSeae>(bs);
            string id = "";

            if (opstatus == "add")
            {
                id = Guid.NewGuid().ToString();
                list.LE_ID = id;
                bsList.LE_ID = id;
                list.LETTERNAME = "派车通知";
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                bsList.INPUTBY = System.Convert.ToString(Session["SHOWNAME"]);
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                list.DbOperationType = DbOperationType.Insert;
                bsList.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Update;
                list.ModelUIStatus = "E";
                bsList.DbOperationType = DbOperationType.Update;
                bsList.ModelUIStatus = "E";

            }
            else if (opstatus == "del")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Delete;
                bsList.DbOperationType = DbOperationType.Delete;
            }

            list.UpdateTime = System.DateTime.Now.ToString();

            #region 更新派车单状态
            // The truck status is set to "已接单" (order accepted) for this id before either save
            // runs and whatever their outcome. On add, the id is the GUID just created.
            MsOpLetterDAL.UpdateTruckStauts(id, "已接单");
            #endregion

            ModelObjectDB db = new ModelObjectDB();

            DBResult result = db.Save(list, "");
            string billno = list.BSNO;


            if (result.Success)
            {
                result = db.Save(bsList, "");


            }

            #region 生成车辆作业
            // From here a vehicle job is always generated. This block runs for add, edit and del
            // alike, whether or not the letter saves succeeded, and calls GetBillNo again each
            // time.
            SysBillNoSet defintion = MsSysBillNoSetDAL.GetData("OPLBNAME='陆运'", System.Convert.ToString(Session["COMPANYID"]), "");
            defintion.BILLTYPE = "0111";

            string billnos = MsSysBillNoSetDAL.GetBillNo(defintion, System.DateTime.Now.ToString("yyyy-MM-dd"), System.DateTime.Now.ToString("yyyy-MM"), "", "");
            ValreRelPcHead_ZALDEREN wlpc = new ValreRelPcHead_ZALDEREN();

            wlpc.BillNo = billnos;

            wlpc.DbOperationType = DbOperationType.Insert;
            wlpc.ModelUIStatus = "I";

            wlpc.UserCode = CookieConfig.GetCookie_UserCode(Request);
            wlpc.UserName = CookieConfig.GetCookie_UserName(Request);

            wlpc.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
            wlpc.OrgName = CookieConfig.GetCookie_OrgName(Request);

            wlpc.LrDate = System.DateTime.Now;

            // CTNS is split at its first asterisk: "40GP*2" gives type 40GP and quantity 2. A
            // leading asterisk (index 0) or no asterisk (index -1) skips the split. Text after the
            // asterisk that is not an integer leaves ContainerQty unchanged, because the parse
            // exception is caught.
            string ctn = bsList.CTNS;
            if (ctn.IndexOf("*") > 0)
            {
                wlpc.ContainerType = ctn.Substring(0, ctn.IndexOf("*"));
                try
                {
                    wlpc.ContainerQty = int.Parse(ctn.Substring(ctn.IndexOf("*") + 1));
                }
                catch (Exception)
                {
                }
            }

            wlpc.ExpDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            // VoyVeg joins vessel and voyage with one space; for example, vessel ABC and voyage
            // 001E give "ABC 001E".
            wlpc.VoyVeg = bsInfo.VESSEL + " " + bsInfo.VOYNO;
            wlpc.EtDate = bsInfo.ETD;
            wlpc.MblNo = bsInfo.MBLNO;
            wlpc.YardName = bsList.YARD;
            wlpc.RtnYardName = bsList.RETURNYARD;
            wlpc.FactoryAddr = bsList.FACTRYADDR;
            wlpc.LinkMan = bsList.FACTRYATTN;
            wlpc.LinkTel = bsList.FACTRYTEL;
            wlpc.CustomerName = bsInfo.CUSTOMERNAME;
            wlpc.RefBillNo = bsInfo.BSNO;
            // RefBillNoSe carries the letter's LE_ID and MblNoSe the oplb text, tying the job back
            // to this letter and to its business type.
            wlpc.RefBillNoSe = id;
            wlpc.MblNoSe = oplb;

            ModelObjectDB dbLs = new ModelObjectDB();

            // The job is saved through its own ModelObjectDB instance, separately from the letter
            // saves above.
            DBResult resultLs = dbLs.Save(wlpc, "");

            // A successful job save only changes its own message, so the response still carries
            // the letter result. A failed job save replaces the letter result only if that one
            // succeeded; when both fail, the client sees the letter's original error.
            if (resultLs.Success)
            {
                resultLs.Success = true;
                resultLs.Message = "生成成功";
            }
            else
            {
                resultLs.Success = false;
                resultLs.Message = "生成过程发生错误";
                if (result.Success) result = resultLs;
            }

            #endregion



            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpLetterDAL.GetData("LE_ID='" + (id ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }

        public ContentResult SaveAirPC(string opstatus, string data, String body, String bs, string oplb = "空运出口")
        {
            MsOpLetter list = JsonConvert.Deserialize<MsOpLetter>(data);
            MsOpLetterTruck bsList = JsonConvert.Deserialize<MsOpLetterTruck>(body);
            // Same flow as SavePC, but bs binds to MsOpAire and oplb defaults to air export.
            MsOpAire bsInfo = JsonConvert.Deserialize<MsOpAire>(bs);
            string id = "";

            if (opstatus == "add")
            {
                id = Guid.NewGuid().ToString();
                list.LE_ID = id;
                bsList.LE_ID = id;
                list.LETTERNAME = "派车通知";
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                bsList.INPUTBY = System.Convert.ToString(Session["SHOWNAME"]);
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                list.DbOperationType = DbOperationType.Insert;
                bsList.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Update;
                list.ModelUIStatus = "E";
                bsList.DbOperationType = DbOperationType.Update;
                bsList.ModelUIStatus = "E";

            }
            else if (opstatus == "del")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Delete;
                bsList.DbOperationType = DbOperationType.Delete;
            }

            list.UpdateTime = System.DateTime.Now.ToString();

            #region 更新派车单状态
            MsOpLetterDAL.UpdateTruckStauts(id, "已接单");
            #endregion

            ModelObjectDB db = new ModelObjectDB();

            DBResult result = db.Save(list, "");
            string billno = list.BSNO;


            if (result.Success)
            {
                result = db.Save(bsList, "");


            }

            #region 生成车辆作业
            // As in SavePC, the job is generated for every opstatus and regardless of the letter
            // save results.
            SysBillNoSet defintion = MsSysBillNoSetDAL.GetData("OPLBNAME='陆运'", System.Convert.ToString(Session["COMPANYID"]), "");
            defintion.BILLTYPE = "0111";

            string billnos = MsSysBillNoSetDAL.GetBillNo(defintion, System.DateTime.Now.ToString("yyyy-MM-dd"), System.DateTime.Now.ToString("yyyy-MM"), "", "");
            ValreRelPcHead_ZALDEREN wlpc = new ValreRelPcHead_ZALDEREN();

            wlpc.BillNo = billnos;

            wlpc.DbOperationType = DbOperationType.Insert;
            wlpc.ModelUIStatus = "I";

            wlpc.UserCode = CookieConfig.GetCookie_UserCode(Request);
            wlpc.UserName = CookieConfig.GetCookie_UserName(Request);

            wlpc.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
            wlpc.OrgName = CookieConfig.GetCookie_OrgName(Request);

            wlpc.LrDate = System.DateTime.Now;

            // Same CTNS split as SavePC: container type before the first asterisk, integer
            // quantity after it.
            string ctn = bsList.CTNS;
            if (ctn.IndexOf("*") > 0)
            {
                wlpc.ContainerType = ctn.Substring(0, ctn.IndexOf("*"));
                try
                {
                    wlpc.ContainerQty = int.Parse(ctn.Substring(ctn.IndexOf("*") + 1));
                }
                catch (Exception)
                {
                }
            }

            wlpc.ExpDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            // VoyVeg holds only VESSEL here; unlike SavePC, no VOYNO is appended.
            wlpc.VoyVeg = bsInfo.VESSEL;
            wlpc.EtDate = bsInfo.ETD;
            wlpc.MblNo = bsInfo.MBLNO;
            wlpc.YardName = bsList.YARD;
            wlpc.RtnYardName = bsList.RETURNYARD;
            wlpc.FactoryAddr = bsList.FACTRYADDR;
            wlpc.LinkMan = bsList.FACTRYATTN;
            wlpc.LinkTel = bsList.FACTRYTEL;
            wlpc.CustomerName = bsInfo.CUSTOMERNAME;
            wlpc.RefBillNo = bsInfo.BSNO;
            wlpc.RefBillNoSe = id;
            wlpc.MblNoSe = oplb;

            ModelObjectDB dbLs = new ModelObjectDB();

            DBResult resultLs = dbLs.Save(wlpc, "");

            if (resultLs.Success)
            {
                resultLs.Success = true;
                resultLs.Message = "生成成功";
            }
            else
            {
                resultLs.Success = false;
                resultLs.Message = "生成过程发生错误";
                if (result.Success) result = resultLs;
            }

            #endregion



            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpLetterDAL.GetData("LE_ID='" + (id ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }


        /// <summary>
        /// SavePC variant that writes the job as a ValreRelPcHead_WFSDEdit, the type SaveLSTruck
        /// and DeleteLS work with. It also sets PcBillType and gId and stores quantities as text;
        /// oplb defaults to sea export.
        /// </summary>
        public ContentResult SavePC_SH(string opstatus, string data, String body, String bs, string oplb = "海运出口")
        {
            MsOpLetter list = JsonConvert.Deserialize<MsOpLetter>(data);
            MsOpLetterTruck bsList = JsonConvert.Deserialize<MsOpLetterTruck>(body);
            MsOpSeae bsInfo = JsonConvert.Deserialize<MsOpSeae>(bs);
            string id = "";

            if (opstatus == "add")
            {
                id = Guid.NewGuid().ToString();
                list.LE_ID = id;
                bsList.LE_ID = id;
                list.LETTERNAME = "派车通知";
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                bsList.INPUTBY = System.Convert.ToString(Session["SHOWNAME"]);
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                list.DbOperationType = DbOperationType.Insert;
                bsList.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Update;
                list.ModelUIStatus = "E";
                bsList.DbOperationType = DbOperationType.Update;
                bsList.ModelUIStatus = "E";

            }
            else if (opstatus == "del")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Delete;
                bsList.DbOperationType = DbOperationType.Delete;
            }

            list.UpdateTime = System.DateTime.Now.ToString();

            #region 更新派车单状态
            MsOpLetterDAL.UpdateTruckStauts(id, "已接单");
            #endregion

            ModelObjectDB db = new ModelObjectDB();

            DBResult result = db.Save(list, "");
            string billno = list.BSNO;


            if (result.Success)
            {
                result = db.Save(bsList, "");


            }

            #region 生成车辆作业
            SysBillNoSet defintion = MsSysBillNoSetDAL.GetData("OPLBNAME='陆运'", System.Convert.ToString(Session["COMPANYID"]), "");
            defintion.BILLTYPE = "0111";

            string billnos = MsSysBillNoSetDAL.GetBillNo(defintion, System.DateTime.Now.ToString("yyyy-MM-dd"), System.DateTime.Now.ToString("yyyy-MM"), "", "");
            ValreRelPcHead_WFSDEdit wlpc = new ValreRelPcHead_WFSDEdit();

            wlpc.BillNo = billnos;

            wlpc.DbOperationType = DbOperationType.Insert;
            wlpc.ModelUIStatus = "I";

            wlpc.UserCode = CookieConfig.GetCookie_UserCode(Request);
            wlpc.UserName = CookieConfig.GetCookie_UserName(Request);

            wlpc.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
            wlpc.OrgName = CookieConfig.GetCookie_OrgName(Request);

            // In this job type LrDate is text, so the current time goes in as a culture-formatted
            // string rather than a DateTime.
            wlpc.LrDate = System.DateTime.Now.ToString();
            wlpc.PcBillType = "1";
            // gId takes the same "PC_" plus 32 upper-case hex digit form as in SaveLSTruck, and
            // DeleteLS later checks fees by that gId.
            wlpc.gId = "PC_" + System.Guid.NewGuid().ToString("N").ToUpper();

            string ctn = bsList.CTNS;
            if (ctn.IndexOf("*") > 0)
            {
                try
                {
                    // Only the text after the first asterisk is kept, with no integer check, and
                    // no container type is taken.
                    wlpc.ContainerQty = ctn.Substring(ctn.IndexOf("*") + 1);
                }
                catch (Exception)
                {
                }
            }

            wlpc.ExpDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            wlpc.VoyVeg = bsInfo.VESSEL + " " + bsInfo.VOYNO;
            wlpc.EtDate = bsInfo.ETD;
            wlpc.MblNo = bsInfo.MBLNO;
            wlpc.LinkMan = bsList.FACTRYATTN;
            wlpc.CustomerName = bsInfo.CUSTOMERNAME;
            // This replaces the quantity taken from CTNS above with the PKGS value as text; Ton
            // and LoadCount likewise come from KGS and CBM.
            wlpc.ContainerQty = bsInfo.PKGS.ToString();
            wlpc.Ton = bsInfo.KGS.ToString();
            wlpc.LoadCount = bsInfo.CBM.ToString();
            wlpc.RefBillNo = bsInfo.BSNO;
            // RefBillNose holds the letter's LE_ID. This is the same link SaveLSTruck sets and
            // DeleteLS follows through DeletePc.
            wlpc.RefBillNose = id;
            wlpc.MblNoSe = oplb;

            // Loading place and destination come from the truck detail: the factory name and the
            // yard.
            wlpc.LoadPlace = bsList.FACTRYNAME;
            wlpc.DstArea = bsList.YARD;

            ModelObjectDB dbLs = new ModelObjectDB();

            // Job save and result merging follow SavePC: a job failure reaches the client only if
            // the letter saves had succeeded.
            DBResult resultLs = dbLs.Save(wlpc, "");

            if (resultLs.Success)
            {
                resultLs.Success = true;
                resultLs.Message = "生成成功";
            }
            else
            {
                resultLs.Success = false;
                resultLs.Message = "生成过程发生错误";
                if (result.Success) result = resultLs;
            }

            #endregion



            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpLetterDAL.GetData("LE_ID='" + (id ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }


        /// <summary>
        /// Air counterpart of SavePC_SH: bs binds to MsOpAire, oplb defaults to air export and
        /// VoyVeg holds only VESSEL.
        /// </summary>
        public ContentResult SaveAirPC_SH(string opstatus, string data, String body, String bs, string oplb = "空运出口")
        {
            MsOpLetter list = JsonConvert.Deserialize<MsOpLetter>(data);
            MsOpLetterTruck bsList = JsonConvert.Deserialize<MsOpLetterTruck>(body);
            MsOpAire bsInfo = JsonConvert.Deserialize<MsOpAire>(bs);
            string id = "";

            if (opstatus == "add")
            {
                id = Guid.NewGuid().ToString();
                list.LE_ID = id;
                bsList.LE_ID = id;
                list.LETTERNAME = "派车通知";
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                bsList.INPUTBY = System.Convert.ToString(Session["SHOWNAME"]);
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                list.DbOperationType = DbOperationType.Insert;
                bsList.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Update;
                list.ModelUIStatus = "E";
                bsList.DbOperationType = DbOperationType.Update;
                bsList.ModelUIStatus = "E";

            }
            else if (opstatus == "del")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Delete;
                bsList.DbOperationType = DbOperationType.Delete;
            }

            list.UpdateTime = System.DateTime.Now.ToString();

            #region 更新派车单状态
            MsOpLetterDAL.UpdateTruckStauts(id, "已接单");
            #endregion

            ModelObjectDB db = new ModelObjectDB();

            DBResult result = db.Save(list, "");
            string billno = list.BSNO;


            if (result.Success)
            {
                result = db.Save(bsList, "");


            }

            #region 生成车辆作业
            // As in SavePC_SH, the job is generated for every opstatus, each time with a fresh
            // bill number request.
            SysBillNoSet defintion = MsSysBillNoSetDAL.GetData("OPLBNAME='陆运'", System.Convert.ToString(Session["COMPANYID"]), "");
            defintion.BILLTYPE = "0111";

            string billnos = MsSysBillNoSetDAL.GetBillNo(defintion, System.DateTime.Now.ToString("yyyy-MM-dd"), System.DateTime.Now.ToString("yyyy-MM"), "", "");
            ValreRelPcHead_WFSDEdit wlpc = new ValreRelPcHead_WFSDEdit();

            wlpc.BillNo = billnos;

            wlpc.DbOperationType = DbOperationType.Insert;
            wlpc.ModelUIStatus = "I";

            wlpc.UserCode = CookieConfig.GetCookie_UserCode(Request);
            wlpc.UserName = CookieConfig.GetCookie_UserName(Request);

            wlpc.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
            wlpc.OrgName = CookieConfig.GetCookie_OrgName(Request);

            wlpc.LrDate = System.DateTime.Now.ToString();
            wlpc.PcBillType = "1";
            wlpc.gId = "PC_" + System.Guid.NewGuid().ToString("N").ToUpper();

            // Quantity text after the first asterisk, which the PKGS assignment further down then
            // replaces, as in SavePC_SH.
            string ctn = bsList.CTNS;
            if (ctn.IndexOf("*") > 0)
            {
                try
                {
                    wlpc.ContainerQty = ctn.Substring(ctn.IndexOf("*") + 1);
                }
                catch (Exception)
                {
                }
            }

            wlpc.ExpDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            wlpc.VoyVeg = bsInfo.VESSEL;
            wlpc.EtDate = bsInfo.ETD;
            wlpc.MblNo = bsInfo.MBLNO;
            wlpc.LinkMan = bsList.FACTRYATTN;
            wlpc.CustomerName = bsInfo.CUSTOMERNAME;
            wlpc.ContainerQty = bsInfo.PKGS.ToString();
            wlpc.Ton = bsInfo.KGS.ToString();
            wlpc.LoadCount = bsInfo.CBM.ToString();
            wlpc.RefBillNo = bsInfo.BSNO;
            wlpc.RefBillNose = id;
            wlpc.MblNoSe = oplb;

            wlpc.LoadPlace = bsList.FACTRYNAME;
            wlpc.DstArea = bsList.YARD;

            ModelObjectDB dbLs = new ModelObjectDB();

            DBResult resultLs = dbLs.Save(wlpc, "");

            if (resultLs.Success)
            {
                resultLs.Success = true;
                resultLs.Message = "生成成功";
            }
            else
            {
                resultLs.Success = false;
                resultLs.Message = "生成过程发生错误";
                if (result.Success) result = resultLs;
            }

            #endregion



            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpLetterDAL.GetData("LE_ID='" + (id ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }


        /// <summary>
        /// Surrender letter save following SaveYard's header-then-detail order, stamping "电放保函" as
        /// LETTERNAME on insert.
        /// </summary>
        public ContentResult SaveSur(string opstatus, string data, String body)
        {
            MsOpLetter list = JsonConvert.Deserialize<MsOpLetter>(data);
            MsOpLetterSur bsList = JsonConvert.Deserialize<MsOpLetterSur>(body);
            string id = "";

            if (opstatus == "add")
            {
                id = Guid.NewGuid().ToString();
                list.LE_ID = id;
                bsList.LE_ID = id;
                list.LETTERNAME = "电放保函";
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                list.DbOperationType = DbOperationType.Insert;
                bsList.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Update;
                list.ModelUIStatus = "E";
                bsList.DbOperationType = DbOperationType.Update;
                bsList.ModelUIStatus = "E";

            }
            else
            {
                // As in SaveYard, every opstatus other than add or edit deletes both rows.
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Delete;
                bsList.DbOperationType = DbOperationType.Delete;
            }

            list.UpdateTime = System.DateTime.Now.ToString();

            ModelObjectDB db = new ModelObjectDB();

            DBResult result = db.Save(list, "");
            string billno = list.BSNO;


            if (result.Success)
            {
                result = db.Save(bsList, "");


            }



            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpLetterDAL.GetData("LE_ID='" + (id ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }


        /// <summary>
        /// Change-notice save following the SaveYard pattern, stamping "更改通知" on insert and
        /// answering with the reloaded letter.
        /// </summary>
        public ContentResult SaveChange(string opstatus, string data, String body)
        {
            MsOpLetter list = JsonConvert.Deserialize<MsOpLetter>(data);
            MsOpLetterChange bsList = JsonConvert.Deserialize<MsOpLetterChange>(body);
            string id = "";

            if (opstatus == "add")
            {
                id = Guid.NewGuid().ToString();
                list.LE_ID = id;
                bsList.LE_ID = id;
                list.LETTERNAME = "更改通知";
                list.INPUTTIME = System.DateTime.Now.ToShortDateString();
                list.DbOperationType = DbOperationType.Insert;
                bsList.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Update;
                list.ModelUIStatus = "E";
                bsList.DbOperationType = DbOperationType.Update;
                bsList.ModelUIStatus = "E";

            }
            else
            {
                id = list.LE_ID;
                list.DbOperationType = DbOperationType.Delete;
                bsList.DbOperationType = DbOperationType.Delete;
            }

            list.UpdateTime = System.DateTime.Now.ToString();

            ModelObjectDB db = new ModelObjectDB();

            DBResult result = db.Save(list, "");
            string billno = list.BSNO;


            if (result.Success)
            {
                result = db.Save(bsList, "");


            }



            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpLetterDAL.GetData("LE_ID='" + (id ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }

        /// <summary>
        /// 删除表数据
        /// </summary>
        /// <returns>Json格式的数据</returns>
        public ContentResult Delete(string data)
        {

            // Only the header is posted; the detail rows are removed through DeleteDetail using
            // that same header object.
            MsOpLetter list = JsonConvert.Deserialize<MsOpLetter>(data);

            ModelObjectDB db = new ModelObjectDB();

            // The header delete comes first, and DeleteDetail runs only when it succeeded. The
            // response reports only the header delete result, not the outcome of DeleteDetail.
            DBResult result = db.Delete(list);
            if (result.Success)
            {
                ////删除从表信息
                MsOpLetterDAL.DeleteDetail(list);
            }


            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }

        public ContentResult DeleteLS(String data)
        {
            // data binds to the vehicle job record that SaveLSTruck or the _SH saves write, not to
            // a letter header.
            ValreRelPcHead_WFSDEdit list = JsonConvert.Deserialize<ValreRelPcHead_WFSDEdit>(data);



            // A job with fees is refused before anything is deleted. GetFeeCount is asked with the
            // job's gId, and a true answer returns success false with the fee message.
            bool isHasFee = MsOpLetterDAL.GetFeeCount(list.gId);
            if (isHasFee)
            {
                JsonResponse respFalse = new JsonResponse()
                {
                    Success = false,
                    Message = "此票业务存在费用，请先删除费用才能删除此票业务！"
                };

                return new ContentResult() { Content = JsonConvert.Serialize(respFalse) };
            }

            ModelObjectDB db = new ModelObjectDB();

            // After the job row is deleted, DeletePc receives RefBillNose, which holds the LE_ID
            // of the letter the job was created with. It runs only if the job delete succeeded.
            DBResult result = db.Delete(list);
            if (result.Success)
            {
                ////删除从表信息
                MsOpLetterDAL.DeletePc(list.RefBillNose);
            }


            // As in Delete, the response reflects only the main delete, not DeletePc.
            JsonResponse resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult() { Content = JsonConvert.Serialize(resp) };
        }
        #endregion

    }
    #endregion

}
