/*
 * Serves the railway-transport screens: actions render views and answer AJAX calls for railway
 * jobs, their tracking and container rows, railway bills with train and road rows, loading and
 * destination port references, an Excel import of destination ports and customs-broker references.
 * Most data actions take a filter condition or JSON payload from the request, pass it to the
 * static MsOpRailwayDAL and return the result as a serialized JSON string in a ContentResult. The
 * caller's user ID, display name and company ID come from Session. Save, BillSave, SavePort and
 * SaveFrPort map opstatus "add" to Add, "edit" to Update and any other value to Delete, persist
 * through ModelObjectDB.Save, and then re-read the record from the database for the response.
 * Filter conditions go through SqlCondition.Checked, and keys built into SQL here go through
 * SqlText.
 */
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.MvcShipping.DAL.MsOpRailwayDAL;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsOpRailway;
using CalbeRo.MvcShipping.Models.MsOpRailwayBill;
using CalbeRo.MvcShipping.Models.RailWayPort;
using HcUtility.Comm;
using HcUtility.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using JsonConvert = CalbeRo.MvcShipping.Helper.JsonConvert;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 铁路运输
    /// </summary>
    [JsonRequestBehavior]
    public class MsOpRailwayController : Controller
    {
        /// <summary>
        /// 铁路运输视图
        /// </summary>
        public ActionResult Index()
        {
            // View() with no arguments renders the view named after the action and passes no
            // model; every view action from here down to OrderEdit does only this and differs only
            // in the view it picks.
            return View();
        }


        /// <summary>
        /// 铁路运输视图
        /// </summary>
        public ActionResult HistryFeeIndex()
        {
            return View();
        }

        /// <summary>
        /// 铁路运输新增\修改视图
        /// </summary>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 铁路运输应付货款登记新增\修改视图
        /// </summary>
        public ActionResult FeeEdit()
        {
            return View();
        }

        /// <summary>
        /// 分提单明细视图
        /// </summary>
        public ActionResult FenList()
        {
            return View();
        }

        /// <summary>
        /// 铁路账单
        /// </summary>
        public ActionResult RailwayFeeView()
        {
            return View();
        }

        /// <summary>
        /// 调整金额编辑
        /// </summary>
        public ActionResult FeeAmendEdit()
        {
            return View();
        }

        /// <summary>
        /// 发票金额编辑
        /// </summary>
        public ActionResult ReceiptEdit()
        {
            return View();
        }

        /// <summary>
        /// 税金金额编辑
        /// </summary>
        public ActionResult BillEdit()
        {
            return View();
        }

        /// <summary>
        /// 分提单编辑
        /// </summary>
        public ActionResult FenEdit()
        {
            return View();
        }

        /// <summary>
        /// 批量修改应付货款
        /// </summary>
        public ActionResult PiLiangFeeEdit()
        {
            return View();
        }

        /// <summary>
        /// 港口参照视图
        /// </summary>
        public ActionResult PortIndex()
        {
            return View();
        }

        /// <summary>
        /// 港口参照编辑
        /// </summary>
        public ActionResult PortEdit()
        {
            return View();
        }


        /// <summary>
        /// 港口参照视图
        /// </summary>
        public ActionResult FrPortIndex()
        {
            return View();
        }

        /// <summary>
        /// 港口参照编辑
        /// </summary>
        public ActionResult FrPortEdit()
        {
            return View();
        }


        /// <summary>
        /// 单票跟踪编辑
        /// </summary>
        public ActionResult TrackingEdit()
        {
            return View();
        }


        /// <summary>
        /// 批量跟踪编辑
        /// </summary>
        public ActionResult PiLiangTracking()
        {
            return View();
        }


        /// <summary>
        /// 订舱处理
        /// </summary>
        public ActionResult OrderIndex()
        {
            return View();
        }

        /// <summary>
        /// Has no summary, unlike its neighbours, but like them it only renders the view that
        /// matches its own name, with no model.
        /// </summary>
        public ActionResult OrderEdit()
        {
            return View();
        }

        /// <summary>
        /// 获取列表数据
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string load)
        {
            // The DAL receives the checked filter, the sort expression and the caller's user ID,
            // display name and company ID; Convert.ToString turns a missing Session entry into an
            // empty string rather than null.
            var dtItemAll = MsOpRailwayDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            // Paging runs in memory on the full list the DAL returned: for start=20 and limit=10,
            // Skip passes over the first 20 rows and Take yields rows 21 to 30, or fewer on the
            // last page.
            var dtItem = dtItemAll.Skip(start).Take(limit);
            // totalCount is the size of the whole unpaged list, so the grid can compute its page
            // count, while list carries only the current page.
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                totalCount = dtItemAll.Count,
                list = dtItem.ToList()
            });
            return new ContentResult() { Content = serializedDt };
        }

        /// <summary>
        /// 字符串获取列表数据
        /// </summary>
        public ContentResult GetDataListStr(string sort, string condition)
        {
            // Uses the same filter and Session values as GetDataList but does no paging; whatever
            // the DAL returns is sent back unchanged under DataStr.
            var dtItemAll = MsOpRailwayDAL.GetDataListStr(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);

            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                DataStr = dtItemAll
            });
            return new ContentResult() { Content = serializedDt };
        }

        /// <summary>
        /// Loads one railway job for editing, or builds a blank one for a new entry; the client
        /// receives it under info, and success is true in both cases.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            MsOpRailway dto = null;
            // Only handle "edit" queries the database; any other value, including null, goes
            // straight to the blank record.
            if (handle == "edit")
            {
                dto = MsOpRailwayDAL.GetData(SqlCondition.Checked(condition));
            }

            // Also reached when an edit lookup returns null, so a condition that matches nothing
            // yields a fresh record rather than an error.
            if (dto == null)
            {
                dto = new MsOpRailway();
                // A new job defaults its operator, document, input and customer-service person
                // fields to the logged-in user's display name.
                dto.OP = Convert.ToString(Session["SHOWNAME"]);
                dto.DOC = Convert.ToString(Session["SHOWNAME"]);
                dto.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                dto.CUSTSERVICE = Convert.ToString(Session["SHOWNAME"]);
            }
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                info = dto
            });
            return new ContentResult() { Content = serializedDt };
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, for
            // example BL'01 becomes BL''01; null becomes an empty string, so the comparison is
            // made against an empty value.
            return value == null ? "" : value.Replace("'", "''");
        }


        /// <summary>
        /// 保存
        /// </summary>
        public ContentResult Save(string opstatus, string data, string data2, string body, string ctnbody)
        {
            string strMsg = "";
            // The record arrives split across two JSON objects and is joined before deserializing:
            // every "}" in data becomes "," and every "{" in data2 is dropped, so {"A":1} and
            // {"B":2} become {"A":1,"B":2}. Because every brace is replaced, both parts must be
            // flat objects with no nested objects.
            MsOpRailway dto = JsonConvert.Deserialize<MsOpRailway>(data.Replace("}", ",") + data2.Replace("{", ""));
            // body holds the tracking rows and ctnbody the container rows; both are written only
            // after the main record has saved.
            List<MsOpRailwayTracking> dtItem = JsonConvert.Deserialize<List<MsOpRailwayTracking>>(body);
            List<Models.MsOpSeae.MsOpSeaeDetail> lstctn = JsonConvert.Deserialize<List<Models.MsOpSeae.MsOpSeaeDetail>>(ctnbody);
            // bl stays true unless one of the duplicate checks below finds a clash, and strerr
            // then holds the label of the clashing field for the error message.
            bool bl = true;
            string strerr = "";
            // A job number is generated only when the client sends an empty CUSTNO; a null CUSTNO
            // skips generation entirely.
            if (dto.CUSTNO == "")
            {
                bool bluserule = false;
                // Looks up the company's bill-number setting for the railway business type; a
                // non-empty BILLTYPE means that configured scheme is used.
                var mssysbillnoset = MsSysBillNoSetDAL.GetData("OPLBNAME='铁路运输'", Convert.ToString(Session["COMPANYID"]), "");
                // Without such a setting, the general rule flag for the job-number field decides
                // whether a number is generated at all.
                if (mssysbillnoset.BILLTYPE != "") bluserule = true;
                else
                    bluserule = MsBaseInfoDAL.GetRuleUse("委托编号", "1");
                if (bluserule)
                {
                    // Both generators receive the business date and accounting date as trimmed
                    // strings; the fallback generator also gets the user and company from Session.
                    // This runs before the empty date fields are set to null further down.
                    if (mssysbillnoset.BILLTYPE != "")
                        dto.CUSTNO = MsSysBillNoSetDAL.GetBillNo(mssysbillnoset, dto.BSDATE.ToString().Trim(), dto.ACCDATE.ToString().Trim(), "", "");
                    else
                        dto.CUSTNO = MsOpRailwayDAL.getCodeRule("委托编号", 7, "CUSTNO", dto.BSDATE.ToString().Trim(), dto.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
                }
            }
            // A record without a company is given the caller's company; the duplicate checks below
            // filter on the Session company.
            if (dto.CORPID == "" || dto.CORPID == null) { dto.CORPID = Convert.ToString(Session["COMPANYID"]); }
            //判断提单号码是否重复
            if (dto.MBLNO != "" && dto.MBLNO != null)
            {
                // Counts records of the same company with the same master bill number but a
                // different BSNO, so re-saving an unchanged existing record does not clash with
                // itself.
                var result = MsOpRailwayDAL.GetRdCount("BSNO<>'" + SqlText(dto.BSNO) + "' AND MBLNO='" + SqlText(dto.MBLNO) + "' and CORPID='" + SqlText(Convert.ToString(Session["COMPANYID"])) + "'");
                if (result != 0)
                {
                    bl = false;
                    strerr = "主提单号";
                }
            }
            // Same check for the house bill number; the checks run independently, so a later clash
            // overwrites strerr.
            if (dto.HBLNO != "" && dto.HBLNO != null)
            {
                var result = MsOpRailwayDAL.GetRdCount("BSNO<>'" + SqlText(dto.BSNO) + "' AND HBLNO='" + SqlText(dto.HBLNO) + "' and CORPID='" + SqlText(Convert.ToString(Session["COMPANYID"])) + "'");
                if (result != 0)
                {
                    bl = false;
                    strerr = "分提单号";
                }
            }
            // Same check for the order number, which runs last: if both the master bill number and
            // the order number clash, the message names only the order number.
            if (dto.ORDERNO != "" && dto.ORDERNO != null)
            {
                var result = MsOpRailwayDAL.GetRdCount("BSNO<>'" + SqlText(dto.BSNO) + "' AND ORDERNO='" + SqlText(dto.ORDERNO) + "' and CORPID='" + SqlText(Convert.ToString(Session["COMPANYID"])) + "'");
                if (result != 0)
                {
                    bl = false;
                    strerr = "订舱编号";
                }
            }

            // "add" stamps the creator and creation time and clears both status flags, "edit"
            // marks the model as updated, and any other opstatus, including null, turns the same
            // save call into a delete.
            if (opstatus == "add")
            {
                dto.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                dto.CREATETIME = DateTime.Now;
                dto.BSSTATUS = false;
                dto.FEESTATUS = false;
                dto.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                dto.DbOperationType = DbOperationType.Update;
                dto.ModelUIStatus = "E";
            }
            else { dto.DbOperationType = DbOperationType.Delete; };

            // A record without its own master number points to itself: MASTERNO takes whatever
            // value BSNO holds at this point.
            if (dto.MASTERNO == null || dto.MASTERNO == "")
            {
                dto.MASTERNO = dto.BSNO;
            }
            //无效日期字段设置为null
            if (dto.BSDATE == "") dto.BSDATE = null;
            // Only an exact empty string is cleared; a field that is already null stays null, and
            // any non-empty text is passed through unchanged.
            if (dto.ETA == "") dto.ETA = null;
            if (dto.SETOUTDATE == "") dto.SETOUTDATE = null;
            if (dto.TRAINREPORTDATE == "") dto.TRAINREPORTDATE = null;
            if (dto.STATIONTIME == "") dto.STATIONTIME = null;
            if (dto.REPLACEDOCDATE == "") dto.REPLACEDOCDATE = null;
            if (dto.SHENCODETIME == "") dto.SHENCODETIME = null;
            if (dto.GIVECODETIME == "") dto.GIVECODETIME = null;
            if (dto.RECTNDATE == "") dto.RECTNDATE = null;
            if (dto.ONROADDATE == "") dto.ONROADDATE = null;
            if (dto.RETURNDATE == "") dto.RETURNDATE = null;
            if (dto.RECEIVECTNDATE == "") dto.RECEIVECTNDATE = null;
            if (dto.CUSTOMDATE == "") dto.CUSTOMDATE = null;
            if (dto.CUSTOMCLEARDATE == "") dto.CUSTOMCLEARDATE = null;
            if (dto.ARRIVEPLACETRANSIT == "") dto.ARRIVEPLACETRANSIT = null;
            if (dto.SETOUTPLACETRANSIT == "") dto.SETOUTPLACETRANSIT = null;
            if (dto.ARRIVEFRPLACETRANSIT == "") dto.ARRIVEFRPLACETRANSIT = null;
            if (dto.ARRIVALDATE == "") dto.ARRIVALDATE = null;
            if (dto.STLDATE == "") dto.STLDATE = null;

            /*去掉港口代码中文部分*/
            dto.PLACELOAD = MsBaseInfoDAL.DelPortCn(dto.PLACELOAD);
            // Both port fields are normalized after the duplicate checks and date clean-up, just
            // before the record is written.
            dto.DESTINATION = MsBaseInfoDAL.DelPortCn(dto.DESTINATION);;


            // BSNO is captured before saving and serves as the key for the child rows and for the
            // final re-read.
            string bsno = dto.BSNO;
            // If any duplicate check failed, nothing is written: not the record, its tracking rows
            // or its container rows.
            if (bl)
            {
                var mdb = new ModelObjectDB();

                // ModelObjectDB.Save acts on the DbOperationType set above, so this one call
                // inserts, updates or deletes.
                DBResult result = mdb.Save(dto);
                if (result.Success)
                {
                    // Child rows are written in sequence, tracking first and containers second,
                    // and each step runs only if the previous one succeeded; result ends up
                    // holding the first failure, or the last success.
                    result = MsOpRailwayDAL.SaveTrackingDetail(bsno, dtItem, Convert.ToString(Session["SHOWNAME"]));
                    if (result.Success) result = MsOpRailwayDAL.SaveCtnDetail(bsno, lstctn, Convert.ToString(Session["SHOWNAME"]));
                }
                // Data is re-read by BSNO whether or not the save succeeded, so after a failure
                // the client receives the stored version, if one exists.
                var serializedDt = new JsonResponse
                {
                    Success = result.Success,
                    Message = result.Message,
                    Data = MsOpRailwayDAL.GetData("BSNO='" + SqlText(bsno) + "'")
                };
                return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
            }
            else
            {
                // The message is the clashing field's label followed by a fixed "duplicate, not
                // allowed to save" text.
                var serializedDt = new JsonResponse
                {
                    Success = false,
                    Message = strerr + "重复,不允许保存！"
                };
                return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public ContentResult Delete(string data)
        {
            // Only BSNO and CUSTNO of the posted record drive the checks and clean-up below; the
            // whole model is passed to the delete.
            MsOpRailway dto = JsonConvert.Deserialize<MsOpRailway>(data);
            //判断是否有费用
            bool bl = MsOpRailwayDAL.GetFeeCount(dto.BSNO);
            // GetFeeCount returns true when the job has fee rows; such a job is refused, and
            // nothing is deleted or released.
            if (bl)
            {
                var serializedDt = new JsonResponse
                {
                    Success = false,
                    Message = "此票业务存在费用，请先删除费用才能删除此票业务！"
                };
                return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
            }
            else
            {
                string bsno = dto.BSNO;

                var mdb = new ModelObjectDB();
                // The main record is deleted first; detail rows under the captured BSNO are
                // removed only if that succeeds.
                DBResult result = mdb.Delete(dto);
                if (result.Success)
                {
                    MsOpRailwayDAL.DeleteDetail(bsno);
                }
                //作废委托编号
                MsSysBillNoSetDAL.DeleteBsNo(dto.CUSTNO, "");

                // The job number is released by the call above whether or not the delete
                // succeeded, and the response reports only the main delete's result.
                var serializedDt = new JsonResponse
                {
                    Success = result.Success,
                    Message = result.Message
                };
                return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
            }
        }




        #region 柜条数据操作

        /// <summary>
        /// 保存柜条明细
        /// </summary>
        public ContentResult SaveCtnDetail(string bsno, string body)
        {
            // Saves container rows for one BSNO on their own, outside Save, using the sea-export
            // detail model and the editor's display name; the DAL result, including its Data, is
            // passed back unchanged.
            List<Models.MsOpSeae.MsOpSeaeDetail> dto = JsonConvert.Deserialize<List<Models.MsOpSeae.MsOpSeaeDetail>>(body);
            var result = MsOpRailwayDAL.SaveCtnDetail(bsno, dto, Convert.ToString(Session["SHOWNAME"]));

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }

        #endregion


        #region 动态跟踪信息

        /// <summary>
        /// 获取动态跟踪信息
        /// </summary>
        public ContentResult GetBodyTrackingList(string condition, bool isfirst)
        {
            // isfirst goes straight to the DAL; because nothing is paged here, totalCount equals
            // the number of rows in list.
            var dtItemAll = MsOpRailwayDAL.GetBodyTrackingList(SqlCondition.Checked(condition), isfirst);
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                totalCount = dtItemAll.Count,
                list = dtItemAll.ToList()
            });
            return new ContentResult() { Content = serializedDt };
        }




        /// <summary>
        /// 保存动态跟踪信息
        /// </summary>
        public ContentResult SaveTrackingDetail(string bsno, string body)
        {
            // Runs the same tracking step that Save runs after the main record, but on its own and
            // with the caller's display name.
            List<MsOpRailwayTracking> dto = JsonConvert.Deserialize<List<MsOpRailwayTracking>>(body);
            var result = MsOpRailwayDAL.SaveTrackingDetail(bsno, dto, Convert.ToString(Session["SHOWNAME"]));

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }

        /// <summary>
        /// 删除动态跟踪信息
        /// </summary>
        public ContentResult DeleteTrackingDetail(string body)
        {
            // The body is a single tracking object, not a list, so each request deletes at most
            // the one row it describes.
            MsOpRailwayTracking dto = JsonConvert.Deserialize<MsOpRailwayTracking>(body);
            var result = MsOpRailwayDAL.DeleteTrackingDetail(dto);

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }


        #endregion



        #region 动态跟踪信息编码表操作

        /// <summary>
        /// 获取动态跟踪编码信息
        /// </summary>
        public ContentResult GetCodeTrackingList(string condition)
        {
            // Passes null as the second DAL argument; only the checked condition narrows the code
            // list.
            var dtItemAll = MsOpRailwayDAL.GetCodeTrackingList(SqlCondition.Checked(condition), null);
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                totalCount = dtItemAll.Count,
                list = dtItemAll.ToList()
            });
            return new ContentResult() { Content = serializedDt };
        }




        /// <summary>
        /// 保存动态跟踪编码
        /// </summary>
        public ContentResult SaveCodeTracking(string body)
        {
            // The whole batch of tracking codes goes to the DAL in one call, and its result and
            // Data are returned as they are.
            List<CodeRailWayTracking> dto = JsonConvert.Deserialize<List<CodeRailWayTracking>>(body);
            var result = MsOpRailwayDAL.SaveCodeTracking(dto);

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = result.Data
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }

        /// <summary>
        /// 删除动态跟踪编码
        /// </summary>
        public ContentResult DeleteCodeTracking(string data)
        {
            // Takes a list, so several tracking codes can be deleted in one request; only Success
            // and Message are returned.
            List<CodeRailWayTracking> dto = JsonConvert.Deserialize<List<CodeRailWayTracking>>(data);
            var result = MsOpRailwayDAL.DeleteCodeTracking(dto);

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }


        #endregion


        #region 铁路账单操作

        /// <summary>
        /// 获取铁路账单列表数据
        /// </summary>
        public ContentResult GetBillList(int start, int limit, string sort, string condition)
        {
            // Bills use the same in-memory paging as GetDataList, but the DAL receives no Session
            // values, only the checked condition and the sort.
            var dtItemAll = MsOpRailwayDAL.GetBillList(SqlCondition.Checked(condition), sort);
            var dtItem = dtItemAll.Skip(start).Take(limit);
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                totalCount = dtItemAll.Count,
                list = dtItem.ToList()
            });
            return new ContentResult() { Content = serializedDt };
        }

        /// <summary>
        /// Mirrors GetData for bills: handle "edit" loads by condition, and a missing result or any
        /// other handle gives a new bill whose input person is the current user.
        /// </summary>
        public ContentResult GetBillData(string handle, string condition)
        {
            MsOpRailwayBill dto = null;
            if (handle == "edit")
            {
                dto = MsOpRailwayDAL.GetBillData(SqlCondition.Checked(condition));
            }

            if (dto == null)
            {
                dto = new MsOpRailwayBill();
                dto.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            }
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                info = dto
            });
            return new ContentResult() { Content = serializedDt };
        }


        /// <summary>
        /// 获取发车记录信息
        /// </summary>
        public ContentResult GetBodyTrainList(string condition)
        {
            // Returns the matching train records without a totalCount, unlike the paged list
            // actions.
            var dtItemAll = MsOpRailwayDAL.GetBodyTrainList(SqlCondition.Checked(condition));
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                list = dtItemAll.ToList()
            });
            return new ContentResult() { Content = serializedDt };
        }

        /// <summary>
        /// 获取公路明细记录信息
        /// </summary>
        public ContentResult GetBodyRoadList(string condition)
        {
            // Same response shape as GetBodyTrainList, here for road detail records.
            var dtItemAll = MsOpRailwayDAL.GetBodyRoadList(SqlCondition.Checked(condition));
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                list = dtItemAll.ToList()
            });
            return new ContentResult() { Content = serializedDt };
        }

        /// <summary>
        /// data is the bill, body its train rows and bodyroad its road rows, each deserialized
        /// separately.
        /// </summary>
        public ContentResult BillSave(string opstatus, string data, string body, string bodyroad)
        {
            MsOpRailwayBill dto = JsonConvert.Deserialize<MsOpRailwayBill>(data);
            List<MsOpRailwayBillTrain> littrain = JsonConvert.Deserialize<List<MsOpRailwayBillTrain>>(body);
            List<MsOpRailwayBillRoad> lstroad = JsonConvert.Deserialize<List<MsOpRailwayBillRoad>>(bodyroad);
            // Same opstatus mapping as Save: "add" stamps creator, time and a new key, "edit"
            // updates, and any other value, including null, deletes through the same Save call.
            if (opstatus == "add")
            {
                dto.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                dto.CREATETIME = DateTime.Now;
                // A new bill gets a fresh GUID as AS_ID here, before the key is read below, so its
                // detail rows and the re-read use the new key.
                dto.AS_ID = Guid.NewGuid().ToString();
                dto.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                dto.DbOperationType = DbOperationType.Update;
                dto.ModelUIStatus = "E";
            }
            else { dto.DbOperationType = DbOperationType.Delete; };

            var mdb = new ModelObjectDB();

            // For edit and delete, AS_ID comes from the posted data as it is.
            string id = dto.AS_ID;
            DBResult result = mdb.Save(dto);
            if (result.Success)
            {
                // Train and road rows are saved together under AS_ID only after the bill itself
                // saved; this passes the user ID, where the job-level saves pass the display name.
                result = MsOpRailwayDAL.SaveBillDetail(id, littrain, lstroad, Convert.ToString(Session["USERID"]));
            }

            // Re-reads the bill by AS_ID for the response whatever the outcome.
            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpRailwayDAL.GetBillData("AS_ID='" + SqlText(id) + "'")
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }

        /// <summary>
        /// 删除
        /// </summary>
        public ContentResult BillDelete(string data)
        {
            // Deletes the bill through ModelObjectDB, then its detail rows only if that delete
            // succeeded.
            MsOpRailwayBill dto = JsonConvert.Deserialize<MsOpRailwayBill>(data);

            var mdb = new ModelObjectDB();

            string id = dto.AS_ID;
            DBResult result = mdb.Delete(dto);
            if (result.Success)
            {
                // The bill's AS_ID is handed to the same DeleteDetail call that Delete uses with a
                // job's BSNO.
                MsOpRailwayDAL.DeleteDetail(id);
            }
            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };

        }


        /// <summary>
        /// 删除发车记录
        /// </summary>
        public ContentResult DeleteBillTrainDetail(string data)
        {
            // The posted train row goes straight to ModelObjectDB.Delete, with no DAL call and no
            // parent check.
            MsOpRailwayBillTrain dto = JsonConvert.Deserialize<MsOpRailwayBillTrain>(data);
            ModelObjectDB mdb = new ModelObjectDB();
            DBResult result = mdb.Delete(dto);

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }

        /// <summary>
        /// 删除公路明细记录
        /// </summary>
        public ContentResult DeleteBillRoadDetail(string data)
        {
            // Same direct delete for a single road row.
            MsOpRailwayBillRoad dto = JsonConvert.Deserialize<MsOpRailwayBillRoad>(data);
            ModelObjectDB mdb = new ModelObjectDB();
            DBResult result = mdb.Delete(dto);

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }



        #endregion


        #region 港口参照

        /// <summary>
        /// 获取港口列表信息
        /// </summary>
        public ContentResult GetPortList(string condition, string sort, bool isall = false)
        {
            // isall defaults to false here while GetPortData defaults it to true; the flag goes
            // straight to the DAL's list query.
            var dtItemAll = MsOpRailwayDAL.GetPortRefList(SqlCondition.Checked(condition), sort, isall);
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                totalCount = dtItemAll.Count,
                list = dtItemAll.ToList()
            });
            return new ContentResult() { Content = serializedDt };
        }


        /// <summary>
        /// 获取出口参照
        /// </summary>
        public ContentResult GetPortData(string handle, string condition, bool isall = true)
        {
            // No single-record query is used: the list query is reused with an empty sort, and the
            // first row is taken when the condition matches several.
            RailWayPortModel dto = null;
            if (handle == "edit")
            {
                var result = MsOpRailwayDAL.GetPortRefList(SqlCondition.Checked(condition), "", isall);
                if (result.Count > 0) dto = result[0];
            }

            // An empty result, or any handle other than "edit", gives a blank port model.
            if (dto == null)
            {
                dto = new RailWayPortModel();
            }
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                info = dto
            });
            return new ContentResult() { Content = serializedDt };
        }


        /// <summary>
        /// Same opstatus mapping as Save, with no duplicate checks; after saving, the port is
        /// re-read by GID through GetPortData.
        /// </summary>
        public ContentResult SavePort(string opstatus, string data)
        {
            RailWayPortModel dto = JsonConvert.Deserialize<RailWayPortModel>(data);
            if (opstatus == "add")
            {
                dto.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                dto.DbOperationType = DbOperationType.Update;
                dto.ModelUIStatus = "E";
            }
            else { dto.DbOperationType = DbOperationType.Delete; };

            var mdb = new ModelObjectDB();

            // GID is taken from the posted data before the save; nothing in this action generates
            // one.
            string gid = dto.GID;
            DBResult result = mdb.Save(dto);

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpRailwayDAL.GetPortData("GID='" + SqlText(gid) + "'")
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }


        /// <summary>
        /// 删除港口
        /// </summary>
        public ContentResult DeletePort(string data)
        {
            // The raw data string is handed to the DAL without being deserialized here.
            var result = MsOpRailwayDAL.DeletePort(data);

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }


        /// <summary>
        /// 常用装货地处理
        /// </summary>
        public ContentResult UpPortOffen(string data)
        {
            // The posted port list is sent to the DAL in one call, and only Success and Message
            // come back.
            List<RailWayPortModel> lstdata = JsonConvert.Deserialize<List<RailWayPortModel>>(data);

            var result = MsOpRailwayDAL.UpPortOffen(lstdata);

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }


        /// <summary>
        /// 常用地处理
        /// </summary>
        public ContentResult UpFrPortOffen(string data)
        {
            // Same as UpPortOffen but through the destination-side DAL method; the list is still
            // deserialized as RailWayPortModel.
            List<RailWayPortModel> lstdata = JsonConvert.Deserialize<List<RailWayPortModel>>(data);

            var result = MsOpRailwayDAL.UpFrPortOffen(lstdata);

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }
        #endregion




        #region 目的港参照

        /// <summary>
        /// 获取港口列表信息
        /// </summary>
        public ContentResult GetAllPortList(string condition, string sort)
        {
            // Unlike the other port lists it has no isall flag, only the checked condition and
            // sort.
            var dtItemAll = MsOpRailwayDAL.GetAllPortRefList(SqlCondition.Checked(condition), sort);
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                totalCount = dtItemAll.Count,
                list = dtItemAll.ToList()
            });
            return new ContentResult() { Content = serializedDt };
        }



        /// <summary>
        /// 获取港口列表信息
        /// </summary>
        public ContentResult GetFrPortList(string condition, string sort, bool isall = false)
        {
            // Destination-side counterpart of GetPortList, with the same isall default of false.
            var dtItemAll = MsOpRailwayDAL.GetFrPortRefList(SqlCondition.Checked(condition), sort, isall);
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                totalCount = dtItemAll.Count,
                list = dtItemAll.ToList()
            });
            return new ContentResult() { Content = serializedDt };
        }


        /// <summary>
        /// 获取出口参照
        /// </summary>
        public ContentResult GetFrPortData(string handle, string condition, bool isall = true)
        {
            // Works like GetPortData, but with the destination port model and list query; the
            // first matching row wins.
            RailWayFrPortModel dto = null;
            if (handle == "edit")
            {
                var result = MsOpRailwayDAL.GetFrPortRefList(SqlCondition.Checked(condition), "", isall);
                if (result.Count > 0) dto = result[0];
            }

            if (dto == null)
            {
                dto = new RailWayFrPortModel();
            }
            var serializedDt = JsonConvert.Serialize(new
            {
                success = true,
                Msg = "查询成功",
                info = dto
            });
            return new ContentResult() { Content = serializedDt };
        }

        /// <summary>
        /// Only POST requests reach this import, which saves the uploaded workbook to disk, reads
        /// its first sheet and hands the rows to the DAL.
        /// </summary>
        [HttpPost]
        public ContentResult ImportFrPort()
        {
            JsonResponse js = new JsonResponse() { Success = false, Message = "" };
            // Any count other than exactly one file, whether zero or several, is rejected before
            // anything is written to disk.
            if (Request.Files.Count != 1)
            {
                js.Success = false;
                js.Message = "请选择上传的文件";
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(js)
                };
            }
            // The file must be posted under the form key LoadExcel; under any other key this
            // lookup returns null.
            var mytemplate = Request.Files["LoadExcel"];//获取上传文件  
            if (mytemplate == null)
            {
                js.Success = false;
                js.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(js)
                };
            }

            // The relative path is resolved against the current request's URL, and the folder is
            // created the first time it is missing.
            string folder = Server.MapPath("../../UploadFiles/RailwayFrPort");//得到一个路径  
            if (!System.IO.Directory.Exists(folder))
            {
                //如果路径不存在，就创建文件夹  
                System.IO.Directory.CreateDirectory(folder);
            }

            int i = mytemplate.ContentLength;//获取上传文件的长度  

            string name = System.IO.Path.GetFileName(mytemplate.FileName);//获取上传文件的文件名  

            string UserCode = CalbeRo.MvcShipping.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request);
            // The stored name is the user code from the cookie, then a 17-digit timestamp down to
            // milliseconds, then the original file name, so repeated uploads of the same file by
            // one user land in separate files.
            string Path = folder + @"\" + UserCode + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + name;
            // A file already at exactly that path is removed first, so SaveAs writes a fresh copy.
            if (System.IO.File.Exists(Path))
            {
                System.IO.File.Delete(Path);
            }
            mytemplate.SaveAs(Path);//按照指定路径和文件名进行保存 

            // Confirms the copy exists on disk before any Excel reading starts.
            if (!System.IO.File.Exists(Path))
            {
                js.Success = false;
                js.Message = "上传的Excel不包含数据01";
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(js)
                };
            }

            // A workbook that cannot be opened also ends here, because ExcelSheetName returns an
            // empty list on any error; the suffixes 01 to 04 on the messages tell which check
            // stopped the import.
            List<string> sheetnamelist = ExcelSheetName(Path);
            if (sheetnamelist.Count == 0)
            {
                js.Success = false;
                js.Message = "上传的Excel不包含数据02";
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(js)
                };
            }
            try
            {
                // Only the first sheet name reported by the provider is read; any further sheets
                // are ignored.
                string sheetname = sheetnamelist[0];
                string strConn = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path + @";Extended Properties=Excel 8.0;";
                // The Jet provider is the default, and the ACE provider is chosen when ".xlsx"
                // occurs after the first character of the lower-cased path.
                if (Path.ToLower().IndexOf(".xlsx") > 0)
                {
                    strConn = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Path + @";Extended Properties=""Excel 12.0 Xml;HDR=Yes""";
                }

                // Reads columns A through N starting at row 1, with the sheet name placed inside
                // the brackets exactly as the provider returned it.
                System.Data.OleDb.OleDbDataAdapter oada = new System.Data.OleDb.OleDbDataAdapter("select * from [" + sheetname + "A1:N]", strConn);

                System.Data.DataSet ds = new System.Data.DataSet();
                oada.Fill(ds);

                if (ds.Tables.Count == 0)
                {
                    js.Success = false;
                    js.Message = "上传的Excel不包含数据03";
                    return new ContentResult()
                    {
                        Content = JsonConvert.Serialize(js)
                    };
                }

                System.Data.DataTable mytable = ds.Tables[0];

                // A table with zero or one row is rejected, so at least two rows must remain after
                // the provider's header handling.
                if (mytable.Rows.Count == 0 || mytable.Rows.Count == 1)
                {
                    js.Success = false;
                    js.Message = "上传的Excel不包含数据04";
                    return new ContentResult()
                    {
                        Content = JsonConvert.Serialize(js)
                    };
                }


                string strMsg = string.Empty;
                bool bl = false;
                List<RailWayFrPortModel> lstFrPort;
                // The DAL turns the table into destination port records and reports through out
                // parameters: false comes with a message that stops the import, true with the list
                // of created records.
                bl = MsOpRailwayDAL.ImportFrPortData(Request, mytable, out strMsg, out lstFrPort);
                if (bl == false)
                {
                    js.Success = false;
                    js.Message = strMsg;
                    return new ContentResult()
                    {
                        Content = JsonConvert.Serialize(js)
                    };
                }
                else
                {
                    // The success reply uses the lower-case success and Msg keys of the list
                    // actions rather than the JsonResponse shape of the failure paths, and its
                    // message gives the number of imported records.
                    return new ContentResult()
                    {
                        Content = JsonConvert.Serialize(new
                        {
                            success = true,
                            Msg = "上传成功，共生成" + Convert.ToString(lstFrPort.Count) + "个托单",
                            lstFrPort = lstFrPort.ToList()
                        })
                    };
                }

            }
            catch (Exception)
            {
                // Any exception inside the try, whether from the OLE DB read or from the DAL
                // import, ends in this one generic message.
                js.Success = false;
                js.Message = "读取Excel文件出错，请确认文件正确性";
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(js)
                };
            }
        }


        /// <summary>
        /// 获得SHEET名
        /// </summary>
        public List<string> ExcelSheetName(string filepath)
        {
            // Lists the sheet names of a workbook through the OLE DB schema; ImportFrPort uses
            // this before reading any rows.
            List<string> lstsheetname = new List<string>();
            try
            {
                // Chooses the provider the same way ImportFrPort does, so both calls open the file
                // with matching settings.
                string strConn = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + @";Extended Properties=Excel 8.0;";
                if (filepath.ToLower().IndexOf(".xlsx") > 0)
                {
                    strConn = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filepath + @";Extended Properties=""Excel 12.0 Xml;HDR=Yes""";
                }
                System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(strConn);
                conn.Open();

                // The restriction array keeps only schema entries of type TABLE; in the OLE DB
                // Tables schema, index 2 is TABLE_NAME, which is what each row contributes.
                DataTable dt = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                conn.Close();
                foreach (DataRow row in dt.Rows)
                {
                    lstsheetname.Add(row[2].ToString());
                }
            }
            catch (Exception)
            {
                // Any failure, such as a file the provider cannot open, gives an empty list, which
                // the caller reports as having no data.
                return new List<string>();
            }
            return lstsheetname;
        }

        /// <summary>
        /// 保存
        /// </summary> 
        public ContentResult SaveFrPort(string opstatus, string data)
        {
            // Destination-port counterpart of SavePort: the same opstatus mapping and the same
            // re-read by GID, here through GetFrPortData.
            RailWayFrPortModel dto = JsonConvert.Deserialize<RailWayFrPortModel>(data);
            if (opstatus == "add")
            {
                dto.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                dto.DbOperationType = DbOperationType.Update;
                dto.ModelUIStatus = "E";
            }
            else { dto.DbOperationType = DbOperationType.Delete; };

            var mdb = new ModelObjectDB();

            string gid = dto.GID;
            DBResult result = mdb.Save(dto);

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpRailwayDAL.GetFrPortData("GID='" + SqlText(gid) + "'")
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }


        /// <summary>
        /// 删除港口
        /// </summary>
        public ContentResult DeleteFrPort(string data)
        {
            // Like DeletePort, passes the raw string to the DAL's destination-port delete and
            // returns only Success and Message.
            var result = MsOpRailwayDAL.DeleteFrPort(data);

            var serializedDt = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(serializedDt) };
        }
        #endregion


        #region 报关行参照

        /// <summary>
        /// 获取报关行参照数据
        /// </summary>
        public JsonResult GetCustomRefList(string bsno)
        {
            // Unlike the other data actions it returns a JsonResult built with Json(), and bsno
            // reaches the DAL without going through SqlCondition.Checked.
            var list = MsOpRailwayDAL.GetCustomRefList(bsno);
            // An empty list gives success false and no data key, so false here means only that no
            // rows were found.
            if (list.Count == 0)
            {
                return Json(new
                {
                    success = false,
                });
            }
            else
            {
                return Json(new
                {
                    success = true,
                    data = list.ToList(),
                });
            }
        }
        #endregion
    }
}
