/*
 * Serves the JSON endpoints behind the statement-of-account (对账单) pages: listing, loading, saving,
 * attaching and removing fee lines, printing, and locking. Each action takes its arguments from
 * the request and, where needed, the session values USERID, SHOWNAME and COMPANYID or the org-code
 * cookie. It passes them to MsChDuiDAL, ModelObjectDB or MsSysBillNoSetDAL, then serializes the
 * outcome to a JSON string in a ContentResult. Save assigns the DUINO number when a header is
 * added, and the fee actions then take that number as their duino argument. Delete detaches fee
 * lines before it removes the header and releases its number.
 */
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.DAL.MsChDui;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsChDui;
using CalbeRo.MvcShipping.Models.MsChDuiView;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;



namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Every data action builds its JSON with JsonConvert.Serialize and returns a ContentResult
    /// rather than a JsonResult. None of them sets ContentType, so clients must parse the body
    /// themselves.
    /// </summary>
    [JsonRequestBehavior]
    public class MsChDuiController : Controller
    {
        /// <summary>
        ///   进入对账单列表
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        ///   进入对账单录入界面
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        #region CURD

        #region 查询对帐单列表
        /// <summary>
        ///   查询对帐单列表
        /// </summary>
        /// <param name="start"> 起始 </param>
        /// <param name="limit"> 分页显示条数 </param>
        /// <param name="sort"> 排序字段 </param>
        /// <param name="condition"> 条件 </param>
        /// <returns> 对帐单列表 </returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL receives the condition together with the caller's user id, display name and
            // org code. The full matching list comes back, and paging is done afterwards in
            // memory.
            List<ChDui> chDui = MsChDuiDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), CookieConfig.GetCookie_OrgCode(Request));
            // Worked example: with 35 matches, start=20 and limit=10 give rows 21–30. With
            // start=40 the page is empty, but totalcount still reports 35.
            var chDuiTemp = chDui.Skip(start).Take(limit);
            // totalcount is the unpaged count, so the grid can work out the number of pages while
            // data holds only the current slice.
            string rjstr = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalcount = chDui.Count, data = chDuiTemp.ToList() });
            return new ContentResult { Content = rjstr };
        }
        #endregion

        #region 查询对账单 打印
        public ContentResult GetData(string handle, string condition)
        {
            ChDui chDui = null;
            // Only handle "edit" queries the database. Any other value, such as "add" or null,
            // skips straight to the blank-record branch.
            if (handle == "edit")
            {
                var chDuiTemp = MsChDuiDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), CookieConfig.GetCookie_OrgCode(Request));
                // If the condition matches several statements, the first one returned is used. If
                // it matches none, chDui stays null and falls through to the blank record.
                if (chDuiTemp.Count > 0)
                    chDui = chDuiTemp[0];
            }
            // Reached both for non-edit requests and for edits that found nothing. Either way the
            // client gets a new empty ChDui whose OP is preset to the current display name.
            if (chDui == null)
            {
                chDui = new ChDui();
                chDui.OP = Convert.ToString(Session["SHOWNAME"]);
            }

            string rjstr = JsonConvert.Serialize(new { success = true, msg = "查询成功", data = chDui });
            return new ContentResult { Content = rjstr };
        }
        #endregion

        #region 查询对账单列表 客户对账单
        /// <summary>
        /// 查询对账单列表
        /// </summary>
        /// <param name="sort"></param> 排序字段
        /// <param name="condition"></param> 条件
        /// <returns></returns> 对账单列表
        public ContentResult GetBillList(string condition, string sort)
        {
            // No paging and no session scoping here. Condition and sort go straight to the DAL,
            // and totalcount equals the number of rows returned.
            List<ChDuiBillView> chDuiBillView = MsChDuiDAL.GetBillList(condition, sort);
            string rjstr = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalcount = chDuiBillView.Count, data = chDuiBillView.ToList() });
            return new ContentResult { Content = rjstr };
        }
        #endregion

        #region 查询对账单详情列表
        /// <summary>
        /// 查询对账单详情列表
        /// </summary>
        /// <param name="condition"></param> 条件
        /// <returns></returns> 对账单详情列表
        public ContentResult GetDetailList(string condition)
        {
            // Filters by condition alone. The detail rows are not scoped by user, company or org
            // code.
            List<ChDuiDetailView> chDuiDetailView = MsChDuiDAL.GetDetailList(condition);
            string rjstr = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalcount = chDuiDetailView.Count, data = chDuiDetailView.ToList() });
            return new ContentResult { Content = rjstr };
        }
        #endregion

        #region 对账 添加费用
        /// <summary>
        /// 查询未对账的费用列表
        /// </summary>
        /// <param name="start"></param> 起始
        /// <param name="limit"></param> 分页显示条数
        /// <param name="sort"></param> 排序字段
        /// <param name="condition"></param> 条件
        /// <returns></returns>
        public ContentResult GetBLListData(int start, int limit, string sort, string condition,string duicondition,string isdebit)
        {
            // This scopes by COMPANYID from the session rather than by the org-code cookie used in
            // GetDataList. duicondition and isdebit are forwarded unchanged, and every matching
            // row is returned in one response.
            List<MsOpDuiBill> msFee = MsChDuiDAL.GetFeeDataList(condition, duicondition, isdebit,
                Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string rjstr = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalcount = msFee.Count, data = msFee.ToList() });
            return new ContentResult { Content = rjstr };
        }
        #endregion

        #region 对账单 添加费用
        /// <summary>
        /// 查询未对账的费用列表
        /// </summary>
        /// <param name="start"></param> 起始
        /// <param name="limit"></param> 分页显示条数
        /// <param name="sort"></param> 排序字段
        /// <param name="condition"></param> 条件
        /// <returns></returns>
        public ContentResult GetAddBillList(int start, int limit, string sort, string condition, string duicondition, string isdebit)
        {
            // Takes the same inputs as GetBLListData but returns ChDuiBillView rows, the shape
            // used by the customer-statement grid.
            List<ChDuiBillView> msFee = MsChDuiDAL.GetAddBillList(condition, duicondition, isdebit,
                Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string rjstr = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalcount = msFee.Count, data = msFee.ToList() });
            return new ContentResult { Content = rjstr };
        }
        #endregion

        #region 查询费用明细列表
        /// <summary>
        /// 查询费用明细列表
        /// </summary>
        /// <param name="condition"></param> 条件
        /// <returns></returns> 费用明细列表
        public ContentResult GetFeeDetailList(string condition, string isdebit)
        {
            // isdebit is handed to the DAL with the condition. The reply keeps the same
            // success/msg/totalcount/data envelope as the other lists.
            List<ChFeeDetail> chFeeDetailView = MsChDuiDAL.GetFeeDetailList(condition, isdebit);
            string rjstr = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalcount = chFeeDetailView.Count, data = chFeeDetailView.ToList() });
            return new ContentResult { Content = rjstr };
        }
        #endregion

        #region 计算费用总计 应收和应付分开统计
        /// <summary>
        /// 计算费用总计
        /// </summary>
        /// <returns></returns>
        public ContentResult GetSelectSum(string duino, string duistr,string feesql)
        {
            // The DAL takes the arguments in a different order from this action (feesql, duistr,
            // duino), so keep that order if either signature changes.
            List<SelectSum> selectSum = MsChDuiDAL.GetSelectSum(feesql, duistr, duino);
            string rjstr = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalcount = selectSum.Count, data = selectSum.ToList() });
            return new ContentResult { Content = rjstr };
        }
        #endregion
        
        #region 保存 对账单
        public ContentResult Save(string opstatus, string data)
        {
            // data carries the whole header as JSON, and opstatus decides the database operation
            // applied to it.
            ChDui chdui = JsonConvert.Deserialize<ChDui>(data);
            if (opstatus == "add")
            {
                // On add, the statement date is always set on the server to today in yyyy-MM-dd
                // form, whatever the client sent. The numbering below uses this string.
                chdui.DUIDATE = DateTime.Now.ToString("yyyy-MM-dd");
                // Looks up the numbering rule whose OPLBNAME is '客户对账' for the session company.
                SysBillNoSet msSysBillNo =MsSysBillNoSetDAL.GetData("OPLBNAME='客户对账'", Convert.ToString(Session["COMPANYID"]), "");
                // If the rule has a BILLTYPE, the number is generated from it, with the statement
                // date passed for both date arguments. Otherwise the number comes from
                // PubSysDAL.GetBillNo with code "0301".
                if (msSysBillNo.BILLTYPE != "")
                {
                    chdui.DUINO = MsSysBillNoSetDAL.GetBillNo(msSysBillNo, chdui.DUIDATE.ToString().Trim(), chdui.DUIDATE.ToString().Trim(), "", "");
                }
                else
                {
                    chdui.DUINO = Areas.CommMng.DAL.PubSysDAL.GetBillNo("0301");
                }
                // On add, OP is overwritten with the current user's display name, so a
                // client-supplied operator is ignored.
                chdui.OP = Convert.ToString(Session["SHOWNAME"]);
                chdui.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                // Edit marks the model for Update and sets ModelUIStatus to "E". Any opstatus
                // other than "add" or "edit", including null or a misspelling, falls to Delete.
                chdui.DbOperationType = DbOperationType.Update;
                chdui.ModelUIStatus = "E";
            }
            else
            {
                chdui.DbOperationType = DbOperationType.Delete;
            }

            // The number is captured after the add branch. A newly created statement can therefore
            // be reread by the number just generated.
            string duino = chdui.DUINO;

            ModelObjectDB md = new ModelObjectDB();
            var result = md.Save(chdui, "");
            // The reply carries Save's own Success and Message plus a fresh read of the statement.
            // That read happens even when the save failed or the record was deleted. Single quotes
            // in the number are doubled and null becomes an empty string before it is placed into
            // the DUINO condition.
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsChDuiDAL.GetData(" DUINO='" + (duino ?? "").Replace("'", "''") + "'", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), CookieConfig.GetCookie_OrgCode(Request))
            };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }
        #endregion

        #region 对账单-添加费用
        /// <summary>
        /// 对账单 添加费用
        /// </summary>
        /// <param name="duino"></param>对账单号
        /// <param name="data"></param> 对账单详情
        /// <returns></returns>
        public ContentResult AddDetail(string duino, string data,string isdebit)
        {
            // data is a JSON array of detail rows. They are inserted by MsChDuiDAL.AddDetail under
            // duino, with isdebit passed along.
            List<ChDuiDetailView> dataTemp = JsonConvert.Deserialize<List<ChDuiDetailView>>(data);
            ModelObjectDB md = new ModelObjectDB();
            // Only the DAL result's Success and Message are returned; no refreshed rows are sent
            // back.
            var result = MsChDuiDAL.AddDetail(duino, dataTemp, isdebit);
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }
        #endregion

        #region 对账单 删除对账单详情
        /// <summary>
        /// 对账单 删除对账单详情
        /// </summary>
        /// <param name="feesql"></param> 改变费用对账状态str
        /// <param name="duisql"></param> 对账单
        /// <returns></returns>
        public ContentResult DelDetail(string feesql, string duisql)
        {
            ModelObjectDB md = new ModelObjectDB();
            // Both strings are forwarded unchanged to MsChDuiDAL.DelDetail, and the reply mirrors
            // its result.
            var result = MsChDuiDAL.DelDetail(feesql, duisql);
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }
        #endregion

        #region 对账单 客户对账单-添加费用
        /// <summary>
        /// 对账单 客户对账单 添加费用
        /// </summary>
        /// <param name="duino"></param>对账单号
        /// <param name="data"></param> 对账单详情
        /// <returns></returns>
        public ContentResult AddBill(string duino, string duicust, string data, string feesql)
        {
            // data is a JSON array of MsOpDuiBill rows to attach under duino for customer duicust,
            // with feesql forwarded as given.
            List<MsOpDuiBill> dataTemp = JsonConvert.Deserialize<List<MsOpDuiBill>>(data);
            ModelObjectDB md = new ModelObjectDB();
            var result = MsChDuiDAL.AddBill(duino, duicust, dataTemp, feesql);
            // UpdateBill runs only after AddBill succeeds. Its outcome is not checked, and the
            // response reports AddBill's result alone.
            if(result.Success)
                MsChDuiDAL.UpdateBill(duino);
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }
        #endregion

        #region 对账单 客户对账单-删除对账单详情
        /// <summary>
        /// 对账单 客户对账单 删除对账单详情
        /// </summary>
        /// <param name="duino"></param> 对账单
        /// <param name="feesql"></param> 改变费用对账状态str
        /// <returns></returns>
        public ContentResult DelBill(string duino,string feesql)
        {
            // The fee lines of duino are detached using feesql, and the DAL's Success and Message
            // are returned directly.
            var result = MsChDuiDAL.DelBill(duino, feesql);

            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }
        #endregion

        #region 删除对账单 客户对账单
        public ContentResult Delete(string duino,string feesql,string data)
        {
            // The posted header is deserialized first but used only after its fee lines have been
            // detached.
            ChDui chdui = JsonConvert.Deserialize<ChDui>(data);
            // Detaching the fee lines comes first. The header and its number are removed only if
            // that succeeds, so a failed DelBill leaves the statement in place.
            var result = MsChDuiDAL.DelBill(duino, feesql);
            if(result.Success)
            {
                //删除对账单
                ModelObjectDB md = new ModelObjectDB();
                // The outcomes of md.Delete and DeleteBsNo are not checked, so the reply reflects
                // DelBill only. DeleteBsNo takes the DUINO from the posted data, not the duino
                // argument.
                md.Delete(chdui);

                //删除对账单编号
                MsSysBillNoSetDAL.DeleteBsNo(chdui.DUINO,"");
            }
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }

        #endregion

        #region 打印对账单
        /// <summary>
        /// 打印对账单
        /// </summary>
        /// <param name="data"></param> 对账单抬头数据
        /// <returns></returns>
        public ContentResult GetPrintStr(string data)
        {
            // Success is always true here. The print string built by the DAL from the posted
            // header is returned as Data.
            ChDui chdui = JsonConvert.Deserialize<ChDui>(data);
            JsonResponse response = new JsonResponse
            {
                Success = true,
                Message = "完成",
                Data = MsChDuiDAL.GetPrintStr(chdui)
            };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }
        #endregion

        #region 打印不含税对账单
        /// <summary>
        /// 打印不含税对账单
        /// </summary>
        /// <param name="data"></param> 对账单抬头数据
        /// <returns></returns>
        public ContentResult GetNoTaxPrintStr(string data)
        {
            // Same as GetPrintStr, except the string comes from GetNoTaxPrintStr, the
            // tax-exclusive layout.
            ChDui chdui = JsonConvert.Deserialize<ChDui>(data);
            JsonResponse response = new JsonResponse
            {
                Success = true,
                Message = "完成",
                Data = MsChDuiDAL .GetNoTaxPrintStr(chdui)
            };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }
        #endregion

        #region 锁帐
        public ContentResult Lock(string bill)
        {
            // The DBResult is serialized as-is rather than wrapped in a JsonResponse, so its field
            // names may differ from the other actions' replies.
            DBResult result = MsChDuiDAL.Lock(bill);

            string rjstr = JsonConvert.Serialize(result);
            return new ContentResult
            {
                Content = rjstr
            };

        }
        #endregion

        #region 锁定对账单
        /// <summary>
        /// 锁定对账单
        /// </summary>
        /// <param name="bills"></param> 对账单号
        /// <returns></returns>
        public ContentResult LockList(string bills)
        {
            // bills holds several statement numbers in one string, and MsChDuiDAL.LockList locks
            // them in one call.
            DBResult result = MsChDuiDAL.LockList(bills);
            string rjstr = JsonConvert.Serialize(result);
            return new ContentResult
            {
                Content = rjstr
            };

        }
        #endregion

        #region 解锁
        /// <summary>
        /// 解锁对账单
        /// </summary>
        /// <param name="bill"></param> 对账单号
        /// <returns></returns>
        public ContentResult UnLock(string bill)
        {
            // Reverses Lock for one statement, returning the DBResult unwrapped like Lock.
            DBResult result = MsChDuiDAL.UnLock(bill);
            string rjstr = JsonConvert.Serialize(result);
            return new ContentResult
            {
                Content = rjstr
            };

        }
        #endregion

        #region  解锁对账单
        /// <summary>
        /// 解锁对账单
        /// </summary>
        /// <param name="bills"></param> 对账单号
        /// <returns></returns>
        public ContentResult UnLockList(string bills)  ///解除多张锁定
        {
           
            // Multi-statement counterpart of UnLock. The whole bills string goes to the DAL, and
            // its DBResult is returned unwrapped.
            DBResult result = MsChDuiDAL.UnLockList(bills);
            string rjstr = JsonConvert.Serialize(result);
            return new ContentResult
            {
                Content = rjstr
            };

        }
        #endregion
        #endregion
    }


}
