/*
 * Serves the sub-booking order screens over ASP.NET MVC, mostly as JSON strings wrapped in
 * ContentResult. Query actions pass a client condition through SqlCondition.Checked to
 * MsOpSubSeaOrderDAL and wrap the rows in a success/message/totalProperty/Data envelope. Save
 * actions deserialize the posted JSON and set DbOperationType, status codes and fields taken from
 * the session. They write the header through ModelObjectDB first, then write child rows through
 * the DAL only after the header succeeds. Audit actions turn approved sub-orders into MsOpSeae or
 * MsOpZenmerio records, and the remaining actions write EDI files or import container rows from an
 * uploaded Excel file. Every request reads the session keys USERID, SHOWNAME, COMPANYID and
 * USERCODE as the user's identity and company scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsOpSubSeaOrder;
using CalbeRo.MvcShipping.DAL.MsOpSubSeaOrderDAL;
using System.Data;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.Models.MsOpZenmerio;
using HcUtility;
using HcUtility.Core;
using HcUtility.Comm;
using System.IO;
using CalbeRo.MvcShipping.Comm.Cookie;
using System.Data.OleDb;
using CalbeRo.MvcShipping.DAL.MsCodeFtpSet;
using CalbeRo.MvcShipping.Models.FtpSet;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Except for the page actions and ExcelSheetName, every public method builds its JSON with
    /// JsonConvert.Serialize and returns it as a ContentResult, so a response's shape is whatever
    /// anonymous object or JsonResponse that method serializes.
    /// </summary>
    [JsonRequestBehavior]
    public class MsOpSubSeaOrderController : Controller
    {
        #region 页面
        // GET: /MsOpSubSeaOrder/

        public ActionResult Index()
        {
            // Each page action in this region renders the view of the same name and passes it no
            // model.
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult Audit()
        {
            return View();
        }

        public ActionResult AuditImport()
        {
            return View();
        }

        public ActionResult CtnStatus()
        {
            return View();
        }

        public ActionResult CtnStatusImport()
        {
            return View();
        }

        public ActionResult Import()
        {
            return View();
        }

        public ActionResult AgentImport()
        {
            return View();
        }

        public ActionResult AgentExport()
        {
            return View();
        }

        public ActionResult EditAgentExport()
        {
            return View();
        }

        public ActionResult CtnStatusA()
        {
            return View();
        }

        public ActionResult CtnStatusAImport()
        {
            return View();
        }

        public ActionResult CompanyOrderFeeEdit()
        {
            return View();
        }

        public ActionResult EditArrival()
        {
            return View();
        }

        public ActionResult ArrivalList()
        {
            return View();
        }

        public ActionResult ArrivalYardList()
        {
            return View();
        }

        public ActionResult EditArrivalYard()
        {
            return View();
        }

        #endregion

        #region 查询信息
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="start">起始行号</param>
        /// <param name="limit">读取行数</param>
        /// <param name="sort">排序列</param>
        /// <param name="condition">查询条件</param>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string billtype, int ortype)
        {
            //查询子订舱
            List<MsOpSubSeaOrder> models = MsOpSubSeaOrderDAL.GetDataList(SqlCondition.Checked(condition), billtype, ortype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),sort);
            // The DAL returns every matching row and paging happens here in memory. For example,
            // start=40 and limit=20 over 95 rows sends rows 40 to 59, with totalProperty still 95.
            // A start past the end sends an empty Data but the same total.
            IEnumerable<MsOpSubSeaOrder> objs = models.Skip(start).Take(limit);
            // totalProperty is the count before paging, so the grid can work out its page count
            // from it.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = models.Count, Data = objs.ToList() });

            return new ContentResult { Content = json };
        }

        public ContentResult GetDataListStr(string condition, string billtype, int ortype)
        {
            //查询子订舱
            string strObj = MsOpSubSeaOrderDAL.GetDataListStr(SqlCondition.Checked(condition), billtype, ortype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null);

            // Data here is whatever string the DAL builds from the unpaged, unsorted result (sort
            // is passed as null). The method does not page it.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", Data = strObj });

            return new ContentResult { Content = json };
        }

        public ContentResult GetData(string handle,string condition,int billtype, int ortype)
        {
            // model stays null unless handle is exactly "edit" and the DAL finds a match, so every
            // other case falls into the default branch below.
            MsOpSubSeaOrder model = null;

            if (handle == "edit")
            {
                //查询子订舱
                model = MsOpSubSeaOrderDAL.GetData(SqlCondition.Checked(condition), ortype);
            }
            if (model == null)
            {
                // A new blank order is returned for a new form or a missed lookup, stamped with
                // the current user's display name and the requested ortype and billtype.
                model = new MsOpSubSeaOrder();
                model.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                model.ORTYPE = ortype;
                model.BILLTYPE = billtype;
                // The initial status text depends only on ortype: 1 gets the English text, and
                // every other value gets the Chinese text.
                if (ortype == 1)
                {
                    model.ORSTATUSREF = "ENTRY";
                }
                else
                {
                    model.ORSTATUSREF = "录入";
                }
                
            }

            // The response is always success=true, even when the edit lookup found nothing and a
            // blank default was sent instead.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", Data = model });

            return new ContentResult { Content = json };
        }

        public ContentResult GetBodyList(string condition)
        {
            //查询集装箱信息
            List<MsOpSubSeaOrderCtn> objs = MsOpSubSeaOrderDAL.GetBodyList(SqlCondition.Checked(condition));
            // Container rows are not paged. totalProperty equals the number of rows in Data.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = objs.Count, Data = objs.ToList() });

            return new ContentResult { Content = json };
        }

        public ContentResult GetFeeList(string condition,int agentfee)
        {
            //查询费用信息
            List<MsOpSubSeaOrderFee> objs = MsOpSubSeaOrderDAL.GetFeeList(SqlCondition.Checked(condition),agentfee);
            // agentfee is passed unchanged to the DAL, which decides what it filters. The list is
            // returned whole, without paging.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = objs.Count, Data = objs.ToList() });

            return new ContentResult { Content = json };
        }


        public ContentResult GetArrivaList(int start, int limit, string sort, string condition)
        {
            //查询到货通知
            List<MsOpSubSeaArrival> models = MsOpSubSeaOrderDAL.GetArrivalData(SqlCondition.Checked(condition), sort);
            // Arrival notices use the same in-memory Skip/Take paging as GetDataList, with sort
            // applied by the DAL.
            IEnumerable<MsOpSubSeaArrival> objs = models.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = models.Count, Data = objs.ToList() });

            return new ContentResult { Content = json };
        }

        public ContentResult GetArrivaListStr(string condition, string sort)
        {
            //查询到货通知
            string strObj = MsOpSubSeaOrderDAL.GetArrivalDataStr(SqlCondition.Checked(condition), sort);

            // Data carries the string produced by the DAL for the whole filtered set.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功",  Data = strObj });

            return new ContentResult { Content = json };
        }

        public ContentResult GetArrivalData(string handle, string condition, string ordno)
        {
            MsOpSubSeaArrival model = null;

            // Only the first matching arrival record is used when several match the condition.
            List<MsOpSubSeaArrival> objs=MsOpSubSeaOrderDAL.GetArrivalData(SqlCondition.Checked(condition),null);
            // If there is no arrival record yet, a default one is built from the order instead of
            // returning empty data.
            if (objs.Count > 0)
                model = objs[0];
            else
            { 
                //查询子订舱
                MsOpSubSeaOrder modelOrder = MsOpSubSeaOrderDAL.GetData("ORDNO='" + SqlValue(ordno) + "'", 1);
                // SetDefArrivalData fills the new arrival from the order and the current display
                // name. Nothing is saved here; the record is written only when SaveArrival runs.
                model = MsOpSubSeaOrderDAL.SetDefArrivalData(modelOrder, Convert.ToString(Session["SHOWNAME"]));
            }
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", Data = model });

            return new ContentResult { Content = json };
        }

        public ContentResult GetArrivalFeeList(string condition)
        {
            List<MsOpSubSeaArrivalFee> objs = MsOpSubSeaOrderDAL.GetArrivalFeeList(SqlCondition.Checked(condition));
            // The arrival fee rows are returned whole, with totalProperty equal to their count.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = objs.Count, Data = objs.ToList() });

            return new ContentResult { Content = json };
        }


        public ContentResult GetArrivalYardList(string condition)
        {
            List<MsOpSubSeaArrivalYard> objs = MsOpSubSeaOrderDAL.GetArrivalYardList(SqlCondition.Checked(condition));
            // Yard rows matching the condition are returned unpaged.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = objs.Count, Data = objs.ToList() });

            return new ContentResult { Content = json };
        }

        public ContentResult GetArrivalYardData(string handle, string condition)
        {
            MsOpSubSeaArrivalYard model = null;

            // This uses the same list query as GetArrivalYardList and keeps only the first row.
            // With no match, an empty MsOpSubSeaArrivalYard is sent so the form opens blank.
            List<MsOpSubSeaArrivalYard> objs = MsOpSubSeaOrderDAL.GetArrivalYardList(SqlCondition.Checked(condition));
            if (objs.Count > 0)
                model = objs[0];
            else
            {
                model = new MsOpSubSeaArrivalYard();
            }
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", Data = model });

            return new ContentResult { Content = json };
        }

        public ContentResult GetCtnStatusList(string condition, string billtype)
        {
            //查询集装箱状态信息
            List<MsOpOrderCtnStatus> objs = MsOpSubSeaOrderDAL.GetCtnStatusList(SqlCondition.Checked(condition), billtype,Convert.ToString(Session["COMPANYID"]));

            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = objs.Count, Data = objs.ToList() });

            return new ContentResult { Content = json };
        }

        #endregion

        #region 保存和删除信息
        /// <summary>
        /// 保存信息
        /// </summary>
        /// <param name="data">表头数据</param>
        public ContentResult Save(string opstatus, string data,string data2,string body,string fee,string feecarrier,int ortype)
        {
            //获取表头信息
            MsOpSubSeaOrder model = JsonConvert.Deserialize<MsOpSubSeaOrder>(data.Replace("}",",")+data2.Replace("{",""));
            //获取表身数据
            List<MsOpSubSeaOrderCtn> objs = JsonConvert.Deserialize<List<MsOpSubSeaOrderCtn>>(body);
            //获取费用数据
            List<MsOpSubSeaOrderFee> modelFees = JsonConvert.Deserialize<List<MsOpSubSeaOrderFee>>(fee);
            // The header above is spliced from two flat JSON objects. Every "}" in data becomes
            // "," and every "{" in data2 is dropped, so {"A":1} and {"B":2} become {"A":1,"B":2}.
            // This only works if neither part has a brace inside a value. The fee list from fee is
            // saved with flag "1" below, and this carrier list with flag "0".
            List<MsOpSubSeaOrderFee> modelFeeCarriers = JsonConvert.Deserialize<List<MsOpSubSeaOrderFee>>(feecarrier);
            // The key is read before saving because it is used afterwards to reload the saved
            // order for the response.
            string ordno = model.BSNO;

            //确定操作类型
            if (opstatus == "add")
            {
                // A new order gets a number from the bill-number sequence "0310" and is owned by
                // the session's company. It starts at ORSTATUS "9", the same code SubmitAuditBack
                // uses to send an order back. Submitting sets "1", and converting or importing
                // sets "0".
                model.ORDNO = PubSysDAL.GetBillNo("0310");
                model.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                model.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                model.BSDATE = DateTime.Now;
                model.ORSTATUS = "9";
                model.ORSTATUSREF = "录入状态";
                model.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                // Every edit path in this controller pairs DbOperationType.Edit with ModelUIStatus
                // "E" before calling ModelObjectDB.Save.
                model.DbOperationType = DbOperationType.Edit;
                model.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than "add" or "edit" deletes the header, including null or
                // unexpected values.
                model.DbOperationType = DbOperationType.Delete;
            }

            // These date fields are strings, so an empty form field is turned into null before the
            // save rather than stored as an empty string.
            if (model.ETD == "") model.ETD = null;
            if (model.ETA == "") model.ETA = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;

            ModelObjectDB dal = new ModelObjectDB();
            // The header is saved before any child rows, so containers and fees are written only
            // against a header whose save reported success.
            DBResult result = dal.Save(model, "");
            if (result.Success)
            {              
                // Each later step runs only if the step before it succeeded, so result carries the
                // message of the first failure or of the last successful save.
                result = MsOpSubSeaOrderDAL.SaveDetail(model, objs, Convert.ToString(Session["USERID"]));
                if (result.Success) result = MsOpSubSeaOrderDAL.SaveFee(model, modelFees, Convert.ToString(Session["USERID"]), "1");
                if (result.Success) result = MsOpSubSeaOrderDAL.SaveFee(model, modelFeeCarriers, Convert.ToString(Session["USERID"]), "0");
            }
            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpSubSeaOrderDAL.GetData("BSNO='"+SqlValue(ordno)+"'",ortype)
            };
            // The response includes the order reloaded from the database by BSNO and ortype, even
            // when a save step failed.
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }


        /// <summary>
        /// 保存信息
        /// </summary>
        /// <param name="data">表头数据</param>
        public ContentResult SaveArrival(string opstatus, string data, string fee)
        {
            //获取表头信息
            MsOpSubSeaArrival model = JsonConvert.Deserialize<MsOpSubSeaArrival>(data);
            //获取费用数据
            List<MsOpSubSeaArrivalFee> modelFees = JsonConvert.Deserialize<List<MsOpSubSeaArrivalFee>>(fee);
            // ORDNO links the arrival to its order. It is used after the save to refresh the order
            // and to reload the arrival for the response.
            string ordno = model.ORDNO;

            //确定操作类型
            if (model.GID=="*")
            {
                // A GID of "*" marks a record that has not been saved yet. It gets a fresh Guid,
                // the current display name and the current time, and is inserted. Any other GID is
                // updated in place.
                model.GID = Guid.NewGuid().ToString();
                model.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                model.BSDATE = DateTime.Now;
                model.DbOperationType = DbOperationType.Add;
            }
            else 
            {
                model.DbOperationType = DbOperationType.Edit;
                model.ModelUIStatus = "E";
            }
            if (model.REFNO=="")
            {
                // The reference number is generated from ETA only when REFNO is empty. This runs
                // before ETA's empty-to-null conversion below, so an empty ETA reaches getREFNo as
                // "".
                model.REFNO = MsOpSubSeaOrderDAL.getREFNo(model.ETA);
            }

            // These date strings are turned into null when empty, so blank fields are saved as
            // null.
            if (model.ETD == "") model.ETD = null;
            if (model.ETA == "") model.ETA = null;
            if (model.FREETIME == "") model.FREETIME = null;

            string handleMark = model.MARKS;
            // MARKCOUNT counts the lines in MARKS. Line feeds become backslashes, carriage returns
            // become spaces, and the text is split on backslashes. "A\r\nB\nC" becomes "A \B\C",
            // which gives three parts. A backslash typed in the marks also counts as a break, and
            // an empty MARKS gives 1. MARKS must not be null here.
            handleMark = handleMark.Replace("\n", "\\");
            handleMark = handleMark.Replace("\r", " ");

            string[] strMarks = handleMark.Split(new char[] { '\\' });
            model.MARKCOUNT = strMarks.Length;


            ModelObjectDB dal = new ModelObjectDB();
            DBResult result = dal.Save(model, "");
            if (result.Success)
            {
                // Fees are saved only after the header save succeeds. p_update_ARRIVEL then runs
                // for the order whatever the fee result was, and its own outcome is not checked.
                result = MsOpSubSeaOrderDAL.SaveArrivalFee(model, modelFees, Convert.ToString(Session["USERID"]));
                MsOpSubSeaOrderDAL.p_update_ARRIVEL(ordno);
            }

            // models[0] requires at least one arrival for this ORDNO to exist after the save,
            // otherwise building the response throws.
            List<MsOpSubSeaArrival> models = MsOpSubSeaOrderDAL.GetArrivalData("ORDNO='" + SqlValue(ordno) + "'", null);
            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = models[0]
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }


        /// <summary>
        /// 保存信息
        /// </summary>
        /// <param name="data">表头数据</param>
        public ContentResult SaveArrivalYard(string opstatus, string data)
        {
            //获取表头信息
            MsOpSubSeaArrivalYard model = JsonConvert.Deserialize<MsOpSubSeaArrivalYard>(data);

            //确定操作类型
            string gid="";
            // The same "*" rule as SaveArrival applies. gid keeps the final key so the saved row
            // can be reloaded whether it was inserted or updated.
            if (model.GID == "*")
            {
                gid = Guid.NewGuid().ToString();
                model.GID = gid;
                model.DbOperationType = DbOperationType.Add;
            }
            else
            {
                gid = model.GID;
                model.DbOperationType = DbOperationType.Edit;
                model.ModelUIStatus = "E";
            }


            ModelObjectDB dal = new ModelObjectDB();
            // There are no child rows for a yard record, so this single save is the whole write.
            DBResult result = dal.Save(model, "");

            MsOpSubSeaArrivalYard modelResult = null;

            // If the reload finds nothing, an empty record is sent back with the save's success
            // flag and message.
            List<MsOpSubSeaArrivalYard> models =MsOpSubSeaOrderDAL.GetArrivalYardList("GID='"+SqlValue(gid)+"'");
            if (models.Count>0)
                modelResult = models[0];
            else
                modelResult = new MsOpSubSeaArrivalYard();
            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = modelResult
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        public ContentResult DeleteDetail(string data)
        {
            MsOpSubSeaOrderCtn model = JsonConvert.Deserialize<MsOpSubSeaOrderCtn>(data);

            // Only the single posted container row is passed to DeleteDetail2. The header and
            // other rows are left alone.
            DBResult result = MsOpSubSeaOrderDAL.DeleteDetail2(model);

            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        public ContentResult Delete(string data)
        {
            MsOpSubSeaOrder model = JsonConvert.Deserialize<MsOpSubSeaOrder>(data);

            ModelObjectDB dal = new ModelObjectDB();
            // The header is deleted first. Its child rows are removed through DeleteDetail only if
            // that succeeds.
            DBResult result = dal.Delete(model);
            if (result.Success)
            {
                // The result of the child delete is not kept, so the response reports only the
                // header delete.
                MsOpSubSeaOrderDAL.DeleteDetail(model);
            }

            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }


        public ContentResult DeleteArrival(string data)
        {
            MsOpSubSeaArrival model = JsonConvert.Deserialize<MsOpSubSeaArrival>(data);

            ModelObjectDB dal = new ModelObjectDB();
            // Only the arrival record itself is deleted here. Its fee rows are removed one at a
            // time through DeleteArrivalFeeDetail.
            DBResult result = dal.Delete(model);

            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        public ContentResult DeleteArrivalYard(string data)
        {
            MsOpSubSeaArrivalYard model = JsonConvert.Deserialize<MsOpSubSeaArrivalYard>(data);

            ModelObjectDB dal = new ModelObjectDB();
            // A yard record is deleted on its own, with nothing else removed.
            DBResult result = dal.Delete(model);

            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        public ContentResult DeleteFeeDetail(string data)
        {
            MsOpSubSeaOrderFee model = JsonConvert.Deserialize<MsOpSubSeaOrderFee>(data);

            // Removes one fee row of an order without touching the header.
            DBResult result = MsOpSubSeaOrderDAL.DeleteFeeDetail(model);

            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        public ContentResult DeleteArrivalFeeDetail(string data)
        {
            MsOpSubSeaArrivalFee model = JsonConvert.Deserialize<MsOpSubSeaArrivalFee>(data);

            // Removes one fee row of an arrival notice.
            DBResult result = MsOpSubSeaOrderDAL.DeleteArrivalFeeDetail(model);

            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        #endregion

        #region 代理商运价管理
        /// <summary>
        /// 查询信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        public ContentResult GetCompanyFeeList(string condition)
        {
            //查询运价信息
            List<MsCompanyOrderFee> objs = MsOpSubSeaOrderDAL.GetCompanyFeeList(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"])); ;
            // Rates are read only for the session's company, in addition to the condition.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = objs.Count, Data = objs.ToList() });

            return new ContentResult { Content = json };
        }

        public ContentResult SaveCompanyFee(string fee)
        {
            //获取费用数据
            List<MsCompanyOrderFee> modelFees = JsonConvert.Deserialize<List<MsCompanyOrderFee>>(fee);

            // The whole posted list is handed to the DAL with the company id, and the DAL decides
            // whether each row is added or updated.
            DBResult result = MsOpSubSeaOrderDAL.SaveCompanyOrderFee(modelFees, Convert.ToString(Session["COMPANYID"]));
            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpSubSeaOrderDAL.GetCompanyFeeList("", Convert.ToString(Session["COMPANYID"]))
            };
            // The response holds the full rate list for the company, reloaded with an empty
            // condition, not just the rows that were posted.
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        #endregion

        #region 审核订舱详情
        /// <summary>
        /// Lists orders for review with the same in-memory paging as GetDataList. It filters by
        /// billtype and the session's user, name and company, but takes no ortype.
        /// </summary>
        public ContentResult GetAuditDataList(int start, int limit, string sort, string condition, string billtype)
        {
            //查询子订舱
            List<MsOpSubSeaOrder> models = MsOpSubSeaOrderDAL.GetAuditDataList(SqlCondition.Checked(condition), billtype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<MsOpSubSeaOrder> objs = models.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = models.Count, Data = objs.ToList() });

            return new ContentResult { Content = json };
        }
        #endregion

        #region 审核订舱详情，生成主单
        /// <param name="data">主单号列表</param>
        /// <param name="accdate">会计年度</param>
        public ContentResult AddSeae(string data, string accdate,string op,string custservice)
        {
            //获取表头信息
            List<MsOpSubSeaOrder> models = JsonConvert.Deserialize<List<MsOpSubSeaOrder>>(data);
            // result is assigned only inside the loop, so data must hold at least one order for
            // the response below to be built.
            DBResult result = null;
            // result is overwritten on each pass, so the response reports the outcome of the last
            // order only. Earlier orders are still processed whether or not they succeeded.
            foreach (MsOpSubSeaOrder model in models)
            {

                //定义数据实体
                MsOpSeae modelSeae = new MsOpSeae();
                // The sub-order is marked "0" and flagged for edit here, then passed to
                // AddOrderDetail. It is not saved through ModelObjectDB in this method.
                model.ORSTATUS = "0";
                model.DbOperationType = DbOperationType.Edit;
                model.ModelUIStatus = "E";
                modelSeae.BSDATE = DateTime.Now;
                if (!string.IsNullOrEmpty(accdate)) modelSeae.ACCDATE = accdate;
                // When the numbering rule for type "1" is on, CUSTNO comes from the code rule
                // using the business date, ACCDATE, the user id and the company id.
                bool hasRule = MsBaseInfoDAL.GetRuleUse("委托编号", "1");
                if (hasRule)
                {
                    modelSeae.CUSTNO = MsOpSeaeDAL.getCodeRule("委托编号", "CUSTNO", modelSeae.BSDATE.ToString().Trim(), modelSeae.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
                }
                modelSeae.CORPID = Convert.ToString(Session["COMPANYID"]);
                // BSDATE is set again after the code rule ran, so the stored date is taken after
                // number generation.
                modelSeae.BSDATE = DateTime.Now;
                modelSeae.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                modelSeae.BSSTATUS = false;
                modelSeae.FEESTATUS = false;
                modelSeae.DbOperationType = DbOperationType.Add;
                // The new master record reuses the sub-order's BSNO as its key, and the same bsno
                // is passed to AddOrderDetail to carry the child rows across.
                modelSeae.BSNO = model.BSNO;
                modelSeae.MBLNO = model.MBLNO;
                modelSeae.CUSTOMERNAME = model.CUSTOMERNAME;
                modelSeae.ORDERTYPE = "分部订舱";
                modelSeae.SHIPPER = model.SHIPPER;
                modelSeae.CONSIGNEE = model.CONSIGNEE;
                modelSeae.NOTIFYPARTY = model.NOTIFYPARTY;
                modelSeae.VESSEL = model.VESSEL;
                modelSeae.VOYNO = model.VOYNO;
                modelSeae.ETD = model.ETD;
                modelSeae.PORTLOADID = model.PORTLOADID;
                modelSeae.PORTLOAD = model.PORTLOAD;
                modelSeae.PORTDISCHARGEID = model.PORTDISCHARGEID;
                modelSeae.PORTDISCHARGE = model.PORTDISCHARGE;
                modelSeae.PLACERECEIPT = model.PlACERECEIPT;
                modelSeae.PLACEDELIVERYID = model.PLACEDELIVERYID;
                modelSeae.PLACEDELIVERY = model.PLACEDELIVERY;
                modelSeae.DESTINATIONID = model.DESTINATIONID;
                modelSeae.DESTINATION = model.DESTINATION;
                modelSeae.NOBILL = model.NOBILL;
                modelSeae.ISSUETYPE = model.ISSUETYPE;
                modelSeae.ISSUEDATE = model.ISSUEDATE;
                modelSeae.ISSUEPLACE = model.ISSUEPLACE;
                modelSeae.BLFRT = model.BLFRT;
                modelSeae.PREPARDAT = model.PREPARDAT;
                modelSeae.PAYABLEAT = model.PAYABLEAT;
                modelSeae.SERVICE = model.SERVICE;
                modelSeae.MARKS = model.MARKS;
                modelSeae.NOPKGS = model.NOPKGS;
                modelSeae.DESCRIPTION = model.DESCRIPTION;
                modelSeae.GOODSNAME = model.GOODSNAME;
                modelSeae.GROSSWEIGHT = model.GROSSWEIGHT;
                modelSeae.MEASUREMENT = model.MEASUREMENT;
                modelSeae.PKGS = model.PKGS;
                modelSeae.KINDPKGS = model.KINDPKGS;
                modelSeae.KGS = model.KGS;
                modelSeae.CBM = model.CBM;
                modelSeae.TOTALNO = model.TOTALNO;
                modelSeae.CNTRTOTAL = model.CNTRTOTAL;
                modelSeae.CARGOID = model.CARGOID;
                modelSeae.DCLASS = model.DCLASS;
                modelSeae.DPAGE = model.DPAGE;
                modelSeae.DUNNO = model.DUNNO;
                modelSeae.DLABEL = model.DLABEL;
                modelSeae.LINKMAN = model.LINKMAN;
                modelSeae.REEFERF = model.REEFERF;
                modelSeae.TEMPID = model.TEMPID;
                modelSeae.TEMPSET = model.TEMPSET;
                modelSeae.TEMPMAX = model.TEMPMAX;
                modelSeae.TEMPMIN = model.TEMPMIN;
                modelSeae.REMARK = model.REMARK;
                modelSeae.BLTYPE = model.BLTYPE;
                modelSeae.OP = op;
                modelSeae.CUSTSERVICE = custservice;
                // MASTERNO is not copied from the order, so unless the model gives it a default it
                // becomes the BSNO.
                if (modelSeae.MASTERNO == null || modelSeae.MASTERNO == "")
                {
                    modelSeae.MASTERNO = modelSeae.BSNO;
                }
                // ETA, STLDATE and CLOSINGDATE are not copied from the order. Their checks matter
                // only if the model gives them empty-string defaults.
                if (modelSeae.ETA == "") modelSeae.ETA = null;
                if (modelSeae.ETD == "") modelSeae.ETD = null;
                if (modelSeae.STLDATE == "") modelSeae.STLDATE = null;
                if (modelSeae.ISSUEDATE == "") modelSeae.ISSUEDATE = null;
                if (modelSeae.CLOSINGDATE == "") modelSeae.CLOSINGDATE = null;
                ModelObjectDB dalSeae = new ModelObjectDB();
                result = dalSeae.Save(modelSeae, "");
                string bsno = modelSeae.BSNO;

                if (result.Success)
                {
                    // Child rows are copied only after the new master record saved. A failure here
                    // becomes the result if this is the last order.
                    result = MsOpSubSeaOrderDAL.AddOrderDetail(bsno, model, Convert.ToString(Session["USERID"]));

                }
            }


            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = ""
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        public ContentResult ImportSeae(string data)
        {
            //获取表头信息
            List<MsOpSeae> models = JsonConvert.Deserialize<List<MsOpSeae>>(data);
            // As in AddSeae, result is assigned only in the loop, so the posted list must not be
            // empty.
            DBResult result = null;
            foreach (MsOpSeae model in models)
            {

                //定义数据实体
                MsOpSubSeaOrder modelSeae = new MsOpSubSeaOrder();
                // The source MsOpSeae gets edit flags, but this method saves only the new
                // sub-order built from it.
                model.DbOperationType = DbOperationType.Edit;
                model.ModelUIStatus = "E";
                modelSeae.BSDATE = DateTime.Now;
                modelSeae.COMPANYID=Convert.ToString(Session["COMPANYID"]);
                // The source's AGENTID is mapped through GetCustID before it is stored on the
                // sub-order.
                modelSeae.AGENTID = MsOpSubSeaOrderDAL.GetCustID(model.AGENTID);
                // Each imported record gets its own number from the "0310" sequence and starts at
                // ORSTATUS "0", skipping the "9" entry state.
                modelSeae.ORDNO = PubSysDAL.GetBillNo("0310");
                modelSeae.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                modelSeae.ORSTATUS = "0";
                modelSeae.DbOperationType = DbOperationType.Add;
                modelSeae.BSNO = model.BSNO;
                modelSeae.MBLNO = model.MBLNO;
                modelSeae.CUSTOMERNAME = model.CUSTOMERNAME;
                // Imported records get fixed type values for full-container sea freight, as the
                // inline notes mark.
                modelSeae.ORTYPE = 2;//整箱
                modelSeae.BILLTYPE = 1;//海运
                modelSeae.BLTYPE = "整箱";
                modelSeae.SHIPPER = model.SHIPPER;
                modelSeae.CONSIGNEE = model.CONSIGNEE;
                modelSeae.NOTIFYPARTY = model.NOTIFYPARTY;
                modelSeae.VESSEL = model.VESSEL;
                modelSeae.VOYNO = model.VOYNO;
                modelSeae.ETD = model.ETD;
                modelSeae.PORTLOADID = model.PORTLOADID;
                modelSeae.PORTLOAD = model.PORTLOAD;
                modelSeae.PORTDISCHARGEID = model.PORTDISCHARGEID;
                modelSeae.PORTDISCHARGE = model.PORTDISCHARGE;
                modelSeae.PlACERECEIPT = model.PLACERECEIPT;
                modelSeae.PLACEDELIVERYID = model.PLACEDELIVERYID;
                modelSeae.PLACEDELIVERY = model.PLACEDELIVERY;
                modelSeae.DESTINATIONID = model.DESTINATIONID;
                modelSeae.DESTINATION = model.DESTINATION;
                modelSeae.NOBILL = model.NOBILL;
                modelSeae.ISSUETYPE = model.ISSUETYPE;
                modelSeae.ISSUEDATE = model.ISSUEDATE;
                modelSeae.ISSUEPLACE = model.ISSUEPLACE;
                modelSeae.BLFRT = model.BLFRT;
                modelSeae.PREPARDAT = model.PREPARDAT;
                modelSeae.PAYABLEAT = model.PAYABLEAT;
                modelSeae.SERVICE = model.SERVICE;
                modelSeae.MARKS = model.MARKS;
                modelSeae.NOPKGS = model.NOPKGS;
                modelSeae.DESCRIPTION = model.DESCRIPTION;
                modelSeae.GOODSNAME = model.GOODSNAME;
                modelSeae.GROSSWEIGHT = model.GROSSWEIGHT;
                modelSeae.MEASUREMENT = model.MEASUREMENT;
                modelSeae.PKGS = model.PKGS;
                modelSeae.KINDPKGS = model.KINDPKGS;
                modelSeae.KGS = model.KGS;
                modelSeae.CBM = model.CBM;
                modelSeae.TOTALNO = model.TOTALNO;
                modelSeae.CNTRTOTAL = model.CNTRTOTAL;
                modelSeae.CARGOID = model.CARGOID;
                modelSeae.DCLASS = model.DCLASS;
                modelSeae.DPAGE = model.DPAGE;
                modelSeae.DUNNO = model.DUNNO;
                modelSeae.DLABEL = model.DLABEL;
                modelSeae.LINKMAN = model.LINKMAN;
                modelSeae.REEFERF = model.REEFERF;
                modelSeae.TEMPID = model.TEMPID;
                modelSeae.TEMPSET = model.TEMPSET;
                modelSeae.TEMPMAX = model.TEMPMAX;
                modelSeae.TEMPMIN = model.TEMPMIN;
                modelSeae.REMARK = model.REMARK;
                // This replaces the fixed BLTYPE set above, so the stored value is the source
                // record's, even when that is null.
                modelSeae.BLTYPE = model.BLTYPE;

                if (modelSeae.ETA == "") modelSeae.ETA = null;
                if (modelSeae.ETD == "") modelSeae.ETD = null;
                // An empty issue date, or one before 2010-01-01, is stored as null. "2009-12-31"
                // becomes null and "2015-03-01" is kept. A null string converts to
                // DateTime.MinValue and so also becomes null, while a string that cannot be parsed
                // as a date throws.
                if (modelSeae.ISSUEDATE == ""||Convert.ToDateTime(modelSeae.ISSUEDATE)<Convert.ToDateTime("2010-01-01")) modelSeae.ISSUEDATE = null;
                ModelObjectDB dalSeae = new ModelObjectDB();
                result = dalSeae.Save(modelSeae, "");
                string bsno = modelSeae.BSNO;

                if (result.Success)
                {
                    // The source's container rows are read by the source BSNO and imported under
                    // bsno. The two are equal because BSNO was copied across.
                    List<MsOpSeaeDetail> obj = MsOpSeaeDAL.GetBodyList("BSNO='" + SqlValue(model.BSNO) + "'");
                    result = MsOpSubSeaOrderDAL.ImportSeaeDetail(bsno, obj, Convert.ToString(Session["USERID"]));

                }
            }


            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = ""
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }
        #endregion

        #region 审核订舱详情，生成提单
        /// <param name="data">提单号列表</param>
        /// <param name="accdate">会计年度</param>
        public ContentResult AddZenmerio(string data, string accdate, string op, string custservice)
        {
            //获取表头信息
            List<MsOpSubSeaOrder> models = JsonConvert.Deserialize<List<MsOpSubSeaOrder>>(data);
            // This mirrors AddSeae with a MsOpZenmerio target. Only the result of the last order
            // reaches the response, and an empty list leaves result unassigned.
            DBResult result = null;
            foreach (MsOpSubSeaOrder model in models)
            {

                //定义数据实体
                MsOpZenmerio modelSeae = new MsOpZenmerio();
                model.ORSTATUS = "0";
                model.DbOperationType = DbOperationType.Edit;
                model.ModelUIStatus = "E";
                // BSDATE on this model is a string, set once from the current time's default text
                // form. That same text is fed to the code rule below.
                modelSeae.BSDATE = DateTime.Now.ToString();
                if (!string.IsNullOrEmpty(accdate)) modelSeae.ACCDATE = accdate;
                // This checks the numbering rule under type "2", where AddSeae uses type "1", and
                // generates CUSTNO through MsOpZenmerioDAL.
                bool hasRule = MsBaseInfoDAL.GetRuleUse("委托编号", "2");
                if (hasRule)
                {
                    modelSeae.CUSTNO = MsOpZenmerioDAL.getCodeRule("委托编号", "CUSTNO", modelSeae.BSDATE.ToString().Trim(), modelSeae.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
                }
                modelSeae.CORPID = Convert.ToString(Session["COMPANYID"]);
                modelSeae.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                modelSeae.BSSTATUS = false;
                modelSeae.FEESTATUS = false;
                modelSeae.DbOperationType = DbOperationType.Add;
                // The new record shares the sub-order's BSNO, which AddOrderDetail then uses to
                // copy the child rows.
                modelSeae.BSNO = model.BSNO;
                modelSeae.MBLNO = model.MBLNO;
                modelSeae.CUSTOMERNAME = model.CUSTOMERNAME;
                modelSeae.ORDERTYPE = "分部订舱";
                modelSeae.SHIPPER = model.SHIPPER;
                modelSeae.CONSIGNEE = model.CONSIGNEE;
                modelSeae.NOTIFYPARTY = model.NOTIFYPARTY;
                modelSeae.VESSEL = model.VESSEL;
                modelSeae.VOYNO = model.VOYNO;
                modelSeae.ETD = model.ETD;
                modelSeae.PORTLOADID = model.PORTLOADID;
                modelSeae.PORTLOAD = model.PORTLOAD;
                modelSeae.PORTDISCHARGEID = model.PORTDISCHARGEID;
                modelSeae.PORTDISCHARGE = model.PORTDISCHARGE;
                modelSeae.PlACERECEIPT = model.PlACERECEIPT;
                modelSeae.PLACEDELIVERYID = model.PLACEDELIVERYID;
                modelSeae.PLACEDELIVERY = model.PLACEDELIVERY;
                modelSeae.DESTINATIONID = model.DESTINATIONID;
                modelSeae.DESTINATION = model.DESTINATION;
                modelSeae.NOBILL = model.NOBILL;
                modelSeae.ISSUETYPE = model.ISSUETYPE;
                modelSeae.ISSUEDATE = model.ISSUEDATE;
                modelSeae.ISSUEPLACE = model.ISSUEPLACE;
                modelSeae.BLFRT = model.BLFRT;
                modelSeae.PREPARDAT = model.PREPARDAT;
                modelSeae.PAYABLEAT = model.PAYABLEAT;
                modelSeae.SERVICE = model.SERVICE;
                modelSeae.MARKS = model.MARKS;
                modelSeae.NOPKGS = model.NOPKGS;
                modelSeae.DESCRIPTION = model.DESCRIPTION;
                modelSeae.GOODSNAME = model.GOODSNAME;
                modelSeae.GROSSWEIGHT = model.GROSSWEIGHT;
                modelSeae.MEASUREMENT = model.MEASUREMENT;
                modelSeae.PKGS = model.PKGS;
                modelSeae.KINDPKGS = model.KINDPKGS;
                modelSeae.KGS = model.KGS;
                modelSeae.CBM = model.CBM;
                modelSeae.TOTALNO = model.TOTALNO;
                modelSeae.CNTRTOTAL = model.CNTRTOTAL;
                modelSeae.CARGOID = model.CARGOID;
                modelSeae.DCLASS = model.DCLASS;
                modelSeae.DPAGE = model.DPAGE;
                modelSeae.DUNNO = model.DUNNO;
                modelSeae.DLABEL = model.DLABEL;
                modelSeae.LINKMAN = model.LINKMAN;
                modelSeae.REEFERF = model.REEFERF;
                modelSeae.TEMPID = model.TEMPID;
                modelSeae.TEMPSET = model.TEMPSET;
                modelSeae.TEMPMAX = model.TEMPMAX;
                modelSeae.TEMPMIN = model.TEMPMIN;
                modelSeae.REMARK = model.REMARK;
                modelSeae.BLTYPE = model.BLTYPE;
                modelSeae.OP = op;
                modelSeae.CUSTSERVICE = custservice;
                // MASTERNO is not copied from the order, so unless the model gives it a default it
                // becomes the BSNO.
                if (modelSeae.MASTERNO == null || modelSeae.MASTERNO == "")
                {
                    modelSeae.MASTERNO = modelSeae.BSNO;
                }
                if (modelSeae.ETA == "") modelSeae.ETA = null;
                if (modelSeae.ETD == "") modelSeae.ETD = null;
                if (modelSeae.STLDATE == "") modelSeae.STLDATE = null;
                if (modelSeae.ISSUEDATE == "") modelSeae.ISSUEDATE = null;
                if (modelSeae.CLOSINGDATE == "") modelSeae.CLOSINGDATE = null;
                ModelObjectDB dalSeae = new ModelObjectDB();
                result = dalSeae.Save(modelSeae, "");
                string bsno = modelSeae.BSNO;

                if (result.Success)
                {
                    // Child rows are copied only when the record saved. result then holds this
                    // step's outcome for the response.
                    result = MsOpSubSeaOrderDAL.AddOrderDetail(bsno, model, Convert.ToString(Session["USERID"]));

                }
            }


            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = ""
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }
        #endregion

        #region 审核订舱详情
        public ContentResult SubmitAuditForm(string data, string data2, string body, string fee, string feecarrier)
        {
            //获取表头信息
            MsOpSubSeaOrder model = JsonConvert.Deserialize<MsOpSubSeaOrder>(data.Replace("}", ",") + data2.Replace("{", ""));
            //获取表身数据
            List<MsOpSubSeaOrderCtn> objs = JsonConvert.Deserialize<List<MsOpSubSeaOrderCtn>>(body);
            //获取费用数据
            List<MsOpSubSeaOrderFee> modelFees = JsonConvert.Deserialize<List<MsOpSubSeaOrderFee>>(fee);
            // Uses the same two-part header splice as Save, so both parts must be flat JSON
            // objects.
            List<MsOpSubSeaOrderFee> modelFeeCarriers = JsonConvert.Deserialize<List<MsOpSubSeaOrderFee>>(feecarrier);

            // Submitting for review sets ORSTATUS "1". The header, containers and both fee lists
            // are then saved in the same chained order as Save, each step running only if the one
            // before succeeded.
            model.ORSTATUS = "1";
            model.DbOperationType = DbOperationType.Edit;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;
            ModelObjectDB dal = new ModelObjectDB();
            DBResult result = dal.Save(model, "");
            if (result.Success)
            {
                result = MsOpSubSeaOrderDAL.SaveDetail(model, objs, Convert.ToString(Session["USERID"]));
                if (result.Success) result = MsOpSubSeaOrderDAL.SaveFee(model, modelFees, Convert.ToString(Session["USERID"]), "1");
                if (result.Success) result = MsOpSubSeaOrderDAL.SaveFee(model, modelFeeCarriers, Convert.ToString(Session["USERID"]), "0");
            }


            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = ""
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        public ContentResult SubmitAuditBackForm(string data, string data2, string body, string fee)
        {
            //获取表头信息
            MsOpSubSeaOrder model = JsonConvert.Deserialize<MsOpSubSeaOrder>(data.Replace("}", ",") + data2.Replace("{", ""));
            //获取表身数据
            List<MsOpSubSeaOrderCtn> objs = JsonConvert.Deserialize<List<MsOpSubSeaOrderCtn>>(body);
            //获取费用数据
            List<MsOpSubSeaOrderFee> modelFees = JsonConvert.Deserialize<List<MsOpSubSeaOrderFee>>(fee);

            // Sending back sets ORSTATUS "9", the entry state used by Save on add. Only the header
            // is written.
            model.ORSTATUS = "9";
            model.DbOperationType = DbOperationType.Edit;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;
            ModelObjectDB dal = new ModelObjectDB();
            DBResult result = dal.Save(model, "");

            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = ""
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }


        public ContentResult SubmitAudit(string data)
        {
            //获取表头信息
            MsOpSubSeaOrder model = JsonConvert.Deserialize<MsOpSubSeaOrder>(data);

            // Moves an order to "1" from the header alone, without child rows. The empty ETD and
            // ISSUEDATE values are nulled first.
            model.ORSTATUS = "1";
            model.DbOperationType = DbOperationType.Edit;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;
            ModelObjectDB dal = new ModelObjectDB();
            DBResult result = dal.Save(model, "");

            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = ""
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        public ContentResult SubmitAuditBack(string data)
        {
            //获取表头信息
            MsOpSubSeaOrder model = JsonConvert.Deserialize<MsOpSubSeaOrder>(data);

            // Returns an order to "9" from the header alone.
            model.ORSTATUS = "9";
            model.DbOperationType = DbOperationType.Edit;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;
            ModelObjectDB dal = new ModelObjectDB();
            DBResult result = dal.Save(model, "");

            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = ""
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }
        #endregion

        #region 更新短箱的进出场信息
        public ContentResult CtnOpStatus(string data, string type, string opdatetime)
        {
            //更新集装箱状态
            List<MsOpOrderCtnStatus> objs = JsonConvert.Deserialize<List<MsOpOrderCtnStatus>>(data);

            // The DAL applies type and the operation time to each posted container status,
            // recording the display name. Its DBResult is serialized as is, so the response uses
            // DBResult's field names, not JsonResponse's.
            DBResult objOp = MsOpSubSeaOrderDAL.UpdateCtnStatus(objs, type, opdatetime, Convert.ToString(Session["SHOWNAME"]));

            //输出JSON数据
            String json = JsonConvert.Serialize(objOp);
            return new ContentResult { Content = json };
        }

        public ContentResult UpdateCtnStatus(string data, string type)
        {
            //更新集装箱状态
            List<MsOpOrderCtnStatus> objs = JsonConvert.Deserialize<List<MsOpOrderCtnStatus>>(data);

            // Same as CtnOpStatus but without an operation time. UpdateOpCtnStatus decides how
            // type changes each row.
            DBResult objOp = MsOpSubSeaOrderDAL.UpdateOpCtnStatus(objs, type, Convert.ToString(Session["SHOWNAME"]));

            //输出JSON数据
            String json = JsonConvert.Serialize(objOp);
            return new ContentResult { Content = json };
        }
        #endregion

        #region 生成运抵报告和货物单证资料
        public ContentResult SaveEDIList(string headData, string mblno)
        {

            //获取表头数据
            List<MsOpSubSeaOrder> modelHeads = JsonConvert.Deserialize<List<MsOpSubSeaOrder>>(headData);


            // The output folder is resolved relative to the request path and created if it is
            // missing, so file generation always has a target.
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            //生成EDI文件
            DBResult result = new DBResult();
            // IsCreateEdiWD returns an empty string when the orders can be exported, and otherwise
            // the message that is sent back.
            string errorMsg = MsOpSubSeaOrderDAL.IsCreateEdiWD(modelHeads);
            if (errorMsg == "")
            {
                //获取软件设置数据
                CodeFtpSet model = MsCodeFtpSetDAL.GetData("EDINAME='IMPWD'", Convert.ToString(Session["COMPANYID"]));

                string billno = MsOpSubSeaOrderDAL.CreateEdiWD(modelHeads, Convert.ToString(Session["USERCODE"]), path, mblno, model);
                //生成文件的名字
                billno = Path.GetFileName(billno);
                result.Data = "../../EDIFiles/SeaeEdi/" + billno;
                result.Success = true;
                result.Message = billno;
            }
            else
            {
                result.Success = false;
                result.Message = errorMsg;
            }

            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }
        #endregion

        /// <summary>
        /// This is the same flow as SaveEDIList, with the same validation and settings, but it
        /// writes the file through CreateEdiWD2.
        /// </summary>
        public ContentResult SaveEDIList2(string headData, string mblno)
        {

            //获取表头数据
            List<MsOpSubSeaOrder> modelHeads = JsonConvert.Deserialize<List<MsOpSubSeaOrder>>(headData);

            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            //生成EDI文件
            DBResult result = new DBResult();
            string errorMsg = MsOpSubSeaOrderDAL.IsCreateEdiWD(modelHeads);
            if (errorMsg == "")
            {
                //获取软件设置数据
                CodeFtpSet model = MsCodeFtpSetDAL.GetData("EDINAME='IMPWD'", Convert.ToString(Session["COMPANYID"]));

                string billno = MsOpSubSeaOrderDAL.CreateEdiWD2(modelHeads, Convert.ToString(Session["USERCODE"]), path, mblno, model);
                //生成文件的名字
                billno = Path.GetFileName(billno);
                result.Data = "../../EDIFiles/SeaeEdi/" + billno;
                result.Success = true;
                result.Message = billno;
            }
            else
            {
                result.Success = false;
                result.Message = errorMsg;
            }

            //输出JSON数据
            JsonResponse jsonResult = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        #region 导入集装箱明细
        [HttpPost]
        public ContentResult ImportDetail()
        {

            JsonResponse json = new JsonResponse { Success = false, Message = "" };

            // Exactly one uploaded file is required, and it must be posted under the form key
            // "LoadExcel".
            if (Request.Files.Count != 1)
            {
                json.Success = false;
                json.Message = "Pls Select Upload File!";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }


            HttpPostedFileBase file = Request.Files["LoadExcel"];
            if (file == null)
            {
                json.Success = false;
                json.Message = "File is Error,Pls Upload Again";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }

            string path = Server.MapPath("../../UploadFiles/SeaeOrder");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            int fileLenth = file.ContentLength;
            string orgname = System.IO.Path.GetFileName(file.FileName);
            string fileExt = (System.IO.Path.GetExtension(orgname) ?? "").ToLower();
            // The extension check ignores case and accepts only .xls and .xlsx.
            if (fileExt != ".xls" && fileExt != ".xlsx")
            {
                json.Success = false;
                json.Message = "请选择Excel文件上传";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            string bsno=Request.Form["bsno"];
            string userCode = CookieConfig.GetCookie_UserCode(this.Request);
            // The stored name joins the user code from the cookie, a 17-digit timestamp down to
            // milliseconds (yyyyMMddHHmmssfff) and the original file name. This keeps uploads by
            // the same user apart.
            string newFileName = userCode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + orgname;
            string newFilePath = path + "\\" + newFileName;

            // A file already at that exact path is removed, so SaveAs writes a fresh copy.
            if (System.IO.File.Exists(newFilePath))
            {
                System.IO.File.Delete(newFilePath);
            }
            file.SaveAs(newFilePath);

            //路径是否存在
            if (!System.IO.File.Exists(newFilePath))
            {
                json.Success = false;
                json.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            newFilePath = newFilePath.Replace("//", "/");

            try
            {
                string filename = newFilePath;

                // HDR=Yes makes the first sheet row the column names. The Jet provider is used for
                // .xls and the ACE provider whenever ".xlsx" appears in the path.
                string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + newFilePath + ";Extended Properties=\"Excel 8.0;HDR=Yes\"";
                if (newFilePath.ToLower().IndexOf(".xlsx") > 0)
                {
                    strConn = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + newFilePath + ";Extended Properties=\"Excel 12.0 Xml;HDR=Yes\"";
                }
                System.Data.DataSet dataSet = new System.Data.DataSet();
                // For a .csv path, the ODBC text driver treats the upload folder as the database
                // and the file name as the table.
                if (newFilePath.ToLower().IndexOf(".csv") > 0)
                {
                    strConn = @"Driver={Microsoft Text Driver (*.txt; *.csv)};Dbq=" + path + ";Extensions=asc,csv,tab,txt";
                    using (System.Data.Odbc.OdbcConnection conn = new System.Data.Odbc.OdbcConnection(strConn))
                    {
                        conn.Open();
                        System.Data.Odbc.OdbcCommand cmd = new System.Data.Odbc.OdbcCommand();
                        cmd.Connection = conn;
                        cmd.CommandText = "select * from [" + newFileName + "]";
                        System.Data.Odbc.OdbcDataAdapter oda = new System.Data.Odbc.OdbcDataAdapter(cmd);
                        oda.Fill(dataSet);
                        conn.Close();    // 关掉数据库
                    }

                }

                else
                {
                    //获取表名
                    List<string> sheets = ExcelSheetName(newFilePath);
                    // Only the first sheet name returned is read, and the A1:N range limits the
                    // import to columns A through N. The workbook must have at least one sheet.
                    string sheetName = sheets[0];

                    System.Data.OleDb.OleDbDataAdapter myCommand = new System.Data.OleDb.OleDbDataAdapter("select * from [" + sheetName + "A1:N]", strConn);
                    myCommand.Fill(dataSet);
                }
                if (dataSet.Tables.Count == 0)
                {
                    json.Success = false;
                    json.Message = "上传的Excel不包含数据03";
                    return new ContentResult { Content = JsonConvert.Serialize(json) };
                }


                System.Data.DataTable dt = dataSet.Tables[0];

                // Because the header row is not counted, an upload with a header plus a single
                // data line has Rows.Count 1 and is rejected. At least two data rows are needed.
                if (dt.Rows.Count == 0 || dt.Rows.Count == 1)
                {
                    json.Success = false;
                    json.Message = "上传的Excel不包含数据04";
                    return new ContentResult { Content = JsonConvert.Serialize(json) };
                }


                //数据正确
                string type = "";
                // The first column's header picks the importer. Exactly "AEVECD" goes to
                // ImportCtnData2, and any other name sets type "1" and goes to ImportCtnData.
                string colName = dt.Columns[0].ColumnName;
                //判断是否是ECU类型
                if (colName != "AEVECD")
                {
                    type = "1";//ECU
                }

                string errorMsg = string.Empty;
                bool hasImport = false;
                List<MsOpSubSeaOrderCtn> subOrders;
                if (type == "1")
                {
                    // Both importers report failure through their return value. On failure the out
                    // message is sent back, and on success the generated orders come back through
                    // subOrders.
                    hasImport = MsOpSubSeaOrderDAL.ImportCtnData(bsno, dt,out errorMsg, out subOrders);
                }
                else
                {
                   hasImport = MsOpSubSeaOrderDAL.ImportCtnData2(bsno, dt,out errorMsg, out subOrders);
                }

                if (!hasImport)
                {
                    json.Success = false;
                    json.Message = errorMsg;
                    return new ContentResult { Content = JsonConvert.Serialize(json) };
                }

                // The success reply reports how many orders were generated and lists them. It uses
                // the lower-case success/message/Data envelope, not JsonResponse.
                string data = JsonConvert.Serialize(new { success = true, message = "上传成功，共生成" + Convert.ToString(subOrders.Count) + "个托单", Data = subOrders.ToList() });

                return new ContentResult { Content = data };

            }
            catch (Exception)
            {
                // Any exception while reading or importing gives one generic message. The saved
                // upload is left in the folder on this path as on every other.
                json.Success = false;
                json.Message = "读取Excel文件出错，请确认文件正确性";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
        }
        #endregion

        #region 获取Excel表的sheet
        /// <summary>
        /// 获取excel的sheet name，默认读取第一个
        /// </summary>
        public List<string> ExcelSheetName(string filepath)
        {
            // Opens a separate OLE DB connection to the file and returns the table names from the
            // schema rowset, in the order the provider lists them.
            List<string> SheetNames = new List<string>();
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
            if (filepath.ToLower().IndexOf(".xlsx") > 0)
            {
                strConn = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filepath + ";Extended Properties=\"Excel 12.0 Xml;HDR=Yes\"";
            }
            if (filepath.ToLower().IndexOf(".csv") > 0)
            {
                strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties==\"text;HDR=Yes;FMT=Delimited\"";
            }
            OleDbConnection conn = new OleDbConnection(strConn);
            conn.Open();
            // The restriction array filters the schema to entries of type "TABLE". The third
            // column of each row, TABLE_NAME, is the sheet name that goes into the bracketed
            // query.
            System.Data.DataTable dt = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            conn.Close();
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                SheetNames.Add(dr[2].ToString());
            }
            return SheetNames;
        }
        #endregion

        private static string SqlValue(string value)
        {
            // Null becomes an empty string, and each single quote is doubled so the value can sit
            // inside a quoted SQL literal. A'B becomes A''B, and callers wrap the result in quotes
            // as in "BSNO='...'".
            return (value ?? "").Replace("'", "''");
        }
    }
}
