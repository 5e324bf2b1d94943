/*
 * Serves the payment application screens through JSON endpoints. The list actions pass a checked
 * filter string and session values (USERID, SHOWNAME, COMPANYID) to ForeignPayDAL, and several of
 * them page the returned list in memory. Save writes an application header together with one
 * detail row keyed by the same BILLNO. AddDetail, AddBill and DelBill change the fee lines of an
 * existing BILLNO; after a successful change they call p_update_Amount and then
 * Set_BS_CUSTOMERNAME, so header totals follow the lines. The audit actions pass the fixed key
 * "FeeSettleAudit" and the session user to the DAL and return its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.Account.Models.Chfee_Payapplication;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.DAL.Chfee_Payapplication;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.Areas.Account.Controllers
{
    /// <summary>
    /// 外结付款申请
    /// </summary>
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]//解决Controller中返回Json数据时前台收到的是{}
    public class Chfee_ForeignPayController : Controller
    {
        #region 
        /// <summary>
        /// /Account/Chfee_ForeignPay/Index
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            // No model is passed to the view, and the other three view actions are the same; each
            // renders the view named after its action.
            return View();
        }
        /// <summary>
        /// /Account/Chfee_ForeignPay/Edit
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }
        /// <summary>
        /// /Account/Chfee_ForeignPay/BLEdit
        /// </summary>
        /// <returns></returns>
        public ActionResult BLEdit()
        {
            return View();
        }
        /// <summary>
        /// /Account/Chfee_ForeignPay/Audit
        /// </summary>
        /// <returns></returns>
        public ActionResult Audit()
        {
            return View();
        }
        #endregion

        /// <summary>
        /// 加载列表数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The raw condition string goes through SqlCondition.Checked before it reaches the
            // DAL. The session user id, the user code cookie and the company id go along with it,
            // and sort is passed through unchanged.
            var tlist = ForeignPayDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(this.Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(this.Session["COMPANYID"]), sort);
            // The full list is fetched and then paged in memory. For example, start=20 and
            // limit=10 give items 20–29. A start past the end gives an empty page, and
            // totalProperty below still reports the full count.
            var result = tlist.Skip<ChPayapplication>(start).Take<ChPayapplication>(limit);
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalProperty = tlist.Count,
                data = result.ToList<ChPayapplication>()
            });
            return new ContentResult
            {
                Content = strResult
            };
        }

        /// <summary>
        /// 加载列表数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetAuditDataList(int start, int limit, string sort, string condition, string isaudit)
        {
            // Unlike GetDataList, this query takes the isaudit flag instead of the user code
            // cookie and the company id.
            var tlist = ForeignPayDAL.GetAuditDataList(SqlCondition.Checked(condition), Convert.ToString(this.Session["USERID"]), isaudit, sort);
            var result = tlist.Skip<ChPayapplication>(start).Take<ChPayapplication>(limit);
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalProperty = tlist.Count,
                data = result.ToList<ChPayapplication>()
            });
            return new ContentResult
            {
                Content = strResult
            };
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            // Stays null unless the "edit" branch finds a row, which lets the fallback below
            // supply an empty object.
            ChPayapplication ch = null;
            if (handle == "edit")
            {
                // Only "edit" queries the database. Sort is null here because only the first
                // matching row is used.
                var tlist = ForeignPayDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(this.Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(this.Session["COMPANYID"]), null);
                // When several rows match the condition, the first row in DAL order is returned
                // and the rest are ignored.
                if (tlist.Count > 0)
                    ch = tlist[0];
            }
            // This fallback covers an edit with no match as well as any handle other than "edit".
            // The response then still reports success, with a blank application as data.
            if (ch == null)
            {
                ch = new ChPayapplication();
            }
            // "add" always reaches this point with a fresh object, because the edit branch did not
            // run. Applicant fields come from the session and SETTLETYPE defaults to 3.
            if (handle == "add")
            {
                ch.APPLICANT = Convert.ToString(this.Session["USERID"]);
                ch.APPLICANTNAME = Convert.ToString(this.Session["SHOWNAME"]);
                ch.SETTLETYPE = 3;
            }
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = ch
            });
            return new ContentResult
            {
                Content = strResult
            };
        }

        /// <summary>
        /// 账单明显列表
        /// </summary>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillList(string condition, string sort)
        {
            // Not paged. The DAL's ordering is used, and totalProperty equals the number of rows
            // sent.
            var tlist = ForeignPayDAL.GetBodyList(SqlCondition.Checked(condition), sort);
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalProperty = tlist.Count,
                data = tlist.ToList<Chfee_do_detail>()
            });
            return new ContentResult
            {
                Content = strResult
            };
        }

        /// <summary>
        /// 账单明显列表
        /// </summary>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillAuditList(string condition, string sort)
        {
            // Same shape as GetBillList but read through the audit variant of the body query.
            var tlist = ForeignPayDAL.GetBodyAuditList(SqlCondition.Checked(condition), sort);
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalProperty = tlist.Count,
                data = tlist.ToList<Chfee_do_detail>()
            });
            return new ContentResult
            {
                Content = strResult
            };
        }

        /// <summary>
        /// 账单明显统计
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillSum(string condition)
        {
            // Returns the summary rows for the filter with no paging or sort.
            var tlist = ForeignPayDAL.GetBodySumList(SqlCondition.Checked(condition));
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalProperty = tlist.Count,
                data = tlist.ToList<Chfee_do_Sum>()
            });
            return new ContentResult
            {
                Content = strResult
            };
        }

        /// <summary>
        /// 加载费用列表数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFeeDataList(int start, int limit, string sort, string condition)
        {
            // Passes the user's display name in addition to the id and company. Paging works as in
            // GetDataList, so totalProperty is the unpaged count.
            var tlist = ForeignPayDAL.GetFeeDataList(SqlCondition.Checked(condition), Convert.ToString(this.Session["USERID"]), Convert.ToString(this.Session["SHOWNAME"]), Convert.ToString(this.Session["COMPANYID"]), sort);
            var result = tlist.Skip<BillChfeeDetail>(start).Take<BillChfeeDetail>(limit);
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalProperty = tlist.Count,
                data = result.ToList<BillChfeeDetail>()
            });
            return new ContentResult
            {
                Content = strResult
            };
        }

        /// <summary>
        /// 添加账单时查询费用
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillDataList(int start, int limit, string sort, string condition)
        {
            // The DAL returns customer-level rows (BillCustDetail) for choosing bills to add,
            // paged in memory like the other lists.
            var tlist = ForeignPayDAL.GetAddBillList(SqlCondition.Checked(condition), Convert.ToString(this.Session["USERID"]), Convert.ToString(this.Session["SHOWNAME"]), Convert.ToString(this.Session["COMPANYID"]), sort);
            var result = tlist.Skip<BillCustDetail>(start).Take<BillCustDetail>(limit);
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalProperty = tlist.Count,
                data = result.ToList<BillCustDetail>()
            });
            return new ContentResult
            {
                Content = strResult
            };
        }

        /// <summary>
        /// 加载明细列表数据
        /// </summary>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFeeDetailList(string sort, string condition)
        {
            // The whole detail list for the checked condition is returned in one response.
            var tlist = ForeignPayDAL.GetFeeDetailList(SqlCondition.Checked(condition));
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalProperty = tlist.Count,
                data = tlist.ToList<ChFeeDetail>()
            });
            return new ContentResult
            {
                Content = strResult
            };
        }

        /// <summary>
        /// 加载费用统计
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetAddSum(string condition)
        {
            // Totals for the fees that can be added, scoped with the same session values as
            // GetFeeDataList.
            var tlist = ForeignPayDAL.GetAddSum(SqlCondition.Checked(condition), Convert.ToString(this.Session["USERID"]), Convert.ToString(this.Session["SHOWNAME"]), Convert.ToString(this.Session["COMPANYID"]));
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalProperty = tlist.Count,
                data = tlist.ToList<Chfee_do_Sum>()
            });
            return new ContentResult
            {
                Content = strResult
            };
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="opstatus"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {
            // The same JSON text is read twice: once as the application header, and once as the
            // detail model, which picks up whichever fields of the payload match its own
            // properties.
            ChPayapplication ch = JsonConvert.Deserialize<ChPayapplication>(data);
            ForeignPayDetailmb ft = JsonConvert.Deserialize<ForeignPayDetailmb>(data);
            if (opstatus == "add")
            {
                // A new header gets a fresh GUID key and a bill number from PubSysDAL for the
                // "0303" sequence. The applicant and both timestamps come from the server, not the
                // client.
                ch.GID = Guid.NewGuid().ToString();
                ch.BILLNO = PubSysDAL.GetBillNo("0303");
                ch.APPLICANT = Convert.ToString(this.Session["USERID"]);
                ch.APPLYTIME = DateTime.Now;
                ch.ENTERTIME = DateTime.Now;
                ch.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                // An edit marks the header for update, while its detail row is removed here and
                // inserted again below. This delete must come before the detail save, because that
                // save always uses Add.
                ch.DbOperationType = DbOperationType.Update;
                ch.ModelUIStatus = "E";
                ForeignPayDAL.DeleteDetail(ch.BILLNO);
            }
            else
            {
                // Any opstatus other than "add" or "edit" marks the header for deletion.
                ch.DbOperationType = DbOperationType.Delete;
            }
            // Read after the branches, so a new application already carries its generated bill
            // number. The detail row is then tied to the header through this value.
            string billno = ch.BILLNO;
            ft.BILLNO = billno;
            // An empty invoice date from the form becomes null, so the header save receives no
            // date value rather than an empty string.
            if (ch.INVDATE == "") ch.INVDATE = null;
            ModelObjectDB mdbp = new ModelObjectDB();
            // The header is saved first. Its result alone decides the Success and Message sent
            // back.
            DBResult dbr = mdbp.Save(ch);

            ModelObjectDB mdb = new ModelObjectDB();
            // The detail row is always inserted as new, whatever opstatus was.
            ft.DbOperationType = DbOperationType.Add;
            ft.ModelUIStatus = "I";
            DBResult dbrl = mdb.Save(ft);
            // The saved header is reloaded by BILLNO so the client gets the stored values. Quotes
            // are doubled and null becomes empty: for example, A'1 becomes 'A''1'.
            JsonResponse jr = new JsonResponse
            {
                Success = dbr.Success,
                Message = dbr.Message,
                Data = ForeignPayDAL.GetData(" cm.BILLNO='" + (billno ?? "").Replace("'", "''") + "'", Convert.ToString(this.Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(this.Session["COMPANYID"]))
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 保存列表修改
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SaveList(string data)
        {
            // Rows edited in the list grid arrive as a JSON array, are converted to model objects
            // and are saved together in one SaveHeadList call. The returned result is passed
            // straight through.
            List<ChPayApp_Edit> tList = JsonConvert.Deserialize<List<ChPayApp_Edit>>(data);
            DBResult rm = new DBResult();
            var entityBills = ModelHeadConvert<ChPayApp_Edit>.ToModelObjectList(tList);
            CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository mor = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            rm = mor.SaveHeadList(entityBills);
            JsonResponse jr = new JsonResponse
            {
                Success = rm.Success,
                Message = rm.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 添加明细
        /// </summary>
        /// <returns></returns>
        public ContentResult AddDetail(string bill, string data, string curr)
        {
            List<BillChfeeDetail> tlist = JsonConvert.Deserialize<List<BillChfeeDetail>>(data);
            ModelObjectDB mdbp = new ModelObjectDB();
            // The selected fee lines are added to bill in currency curr for the session company.
            DBResult dbr = ForeignPayDAL.AddDetail(bill, tlist, curr, Convert.ToString(this.Session["COMPANYID"]));
            if (dbr.Success)
            {
                // Runs only after the lines were stored, so the amount is recomputed from the new
                // line set before the customer name is set.
                ForeignPayDAL.p_update_Amount(bill);
                ForeignPayDAL.Set_BS_CUSTOMERNAME(bill);
            }

            JsonResponse jr = new JsonResponse
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 添加账单
        /// </summary>
        /// <returns></returns>
        public ContentResult AddBill(string billno, string billcust, string billcurr, string feesql, string storeCurrExrate)
        {
            // Exchange rates from the client. An empty array or a missing value leads to the
            // lookup branch.
            List<ChFeeExrate> tList = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            if (tList == null || tList.Count == 0)
            {
                // Rates are looked up only when billcurr is not the empty string; a null billcurr
                // still passes this test.
                if (billcurr != "") tList = ForeignPayDAL.GetCurrExrateData(billcust, billcurr, SqlCondition.Checked(feesql));
                // With no rates needed or found, the bill is added at once with an empty or null
                // rate list.
                if (tList == null || tList.Count == 0)
                {
                    ModelObjectDB mdbp = new ModelObjectDB();
                    DBResult dbr = ForeignPayDAL.AddBill(billno, billcust, billcurr, SqlCondition.Checked(feesql), tList, Convert.ToString(this.Session["COMPANYID"]));
                    if (dbr.Success)
                    {
                        // The header amount and customer name are refreshed only after a
                        // successful add, as in AddDetail.
                        ForeignPayDAL.p_update_Amount(billno);
                        ForeignPayDAL.Set_BS_CUSTOMERNAME(billno);
                    }
                    JsonResponse jr = new JsonResponse
                    {
                        Success = dbr.Success,
                        Message = dbr.Message
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(jr) };
                }
                else
                {
                    // When rates exist, nothing is added yet. The rates go back to the client,
                    // which can call again with storeCurrExrate filled so that the final branch
                    // runs.
                    JsonResponse jr = new JsonResponse
                    {
                        Success = true,
                        Message = "查询成功",
                        Data = tList.ToList<ChFeeExrate>()
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(jr) };
                }
            }
            else
            {
                ModelObjectDB mdbp = new ModelObjectDB();
                // The client-supplied rates are used directly and no rate lookup is made.
                DBResult dbr = ForeignPayDAL.AddBill(billno, billcust, billcurr, SqlCondition.Checked(feesql), tList, Convert.ToString(this.Session["COMPANYID"]));
                if (dbr.Success)
                {
                    ForeignPayDAL.p_update_Amount(billno);
                    ForeignPayDAL.Set_BS_CUSTOMERNAME(billno);
                }
                JsonResponse jr = new JsonResponse
                {
                    Success = dbr.Success,
                    Message = dbr.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
        }

        /// <summary>
        /// 删除费用
        /// </summary>
        /// <returns></returns>
        public ContentResult DelBill(string data, string billno)
        {
            // Only the posted fee lines are deleted. billno is used afterwards to recompute that
            // application's amount and customer name.
            List<Chfee_do_detail> tList = JsonConvert.Deserialize<List<Chfee_do_detail>>(data);
            DBResult dbr = ForeignPayDAL.DelFeeDo(tList);
            // No recompute runs when the deletion failed, so the header keeps its old totals.
            if (dbr.Success)
            {
                ForeignPayDAL.p_update_Amount(billno);
                ForeignPayDAL.Set_BS_CUSTOMERNAME(billno);
            }
            JsonResponse jr = new JsonResponse
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            // Only BILLNO and the model's keys matter for the delete. Every body line of the
            // application is loaded with the same quote doubling as in Save.
            ChPayapplication ch = JsonConvert.Deserialize<ChPayapplication>(data);
            var bodylist = ForeignPayDAL.GetBodyList("BILLNO='" + (ch.BILLNO ?? "").Replace("'", "''") + "'", null);
            // The lines are removed first, and the header is deleted only if that succeeds. The
            // response reflects the line deletion, not the header delete.
            DBResult dbr = ForeignPayDAL.DelFeeDo(bodylist);
            if (dbr.Success)
            {
                ModelObjectDB ms = new ModelObjectDB();
                ms.Delete(ch);
            }
            JsonResponse jr = new JsonResponse
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 提交审核
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult SubmitAudit(string bill)
        {
            // Submits one application to the "FeeSettleAudit" flow as the session user. The
            // DBResult is serialized as it is rather than wrapped in a JsonResponse, so the client
            // receives DBResult's own fields.
            DBResult dbr = ForeignPayDAL.SubmitAudit("FeeSettleAudit", Convert.ToString(this.Session["USERID"]), bill);
            string sjr = JsonConvert.Serialize(dbr);
            return new ContentResult
            {
                Content = sjr
            };
        }

        /// <summary>
        /// 撤销审核
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult SubmitAuditBack(string bill)
        {
            // Reverses a submission for one bill in the same audit flow, returning the raw
            // DBResult like SubmitAudit.
            DBResult dbr = ForeignPayDAL.SubmitAuditBack("FeeSettleAudit", Convert.ToString(this.Session["USERID"]), bill);
            string sjr = JsonConvert.Serialize(dbr);
            return new ContentResult
            {
                Content = sjr
            };
        }

        /// <summary>
        /// 批量提交审核
        /// </summary>
        /// <param name="bills"></param>
        /// <returns></returns>
        public ContentResult SubmitAuditList(string bills)
        {
            // Batch form of SubmitAudit. The bills string goes to the DAL unparsed, and the DAL
            // defines its format.
            DBResult dbr = ForeignPayDAL.SubmitAuditList("FeeSettleAudit", Convert.ToString(this.Session["USERID"]), bills);
            string sjr = JsonConvert.Serialize(dbr);
            return new ContentResult
            {
                Content = sjr
            };
        }

        /// <summary>
        /// 批量撤销审核
        /// </summary>
        /// <param name="bills"></param>
        /// <returns></returns>
        public ContentResult SubmitAuditBackList(string bills)
        {
            // Batch withdrawal, with the bills string passed to the DAL as it is, like
            // SubmitAuditList.
            DBResult dbr = ForeignPayDAL.SubmitAuditBackList("FeeSettleAudit", Convert.ToString(this.Session["USERID"]), bills);
            string sjr = JsonConvert.Serialize(dbr);
            return new ContentResult
            {
                Content = sjr
            };
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <returns></returns>
        public ContentResult AuditList(string data)
        {
            // Approval takes whole application objects posted as JSON and applies them under the
            // session user. The result is wrapped in a JsonResponse, unlike the Submit actions.
            List<ChPayapplication> tList = JsonConvert.Deserialize<List<ChPayapplication>>(data);
            DBResult dbr = ForeignPayDAL.AuditList(tList, Convert.ToString(this.Session["USERID"]));
            JsonResponse jr = new JsonResponse
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 撤销审核
        /// </summary>
        /// <returns></returns>
        public ContentResult AuditBackList(string data)
        {
            // Mirror of AuditList, passing the same kind of list to AuditBackList to reverse
            // approval.
            List<ChPayapplication> tList = JsonConvert.Deserialize<List<ChPayapplication>>(data);
            DBResult dbr = ForeignPayDAL.AuditBackList(tList, Convert.ToString(this.Session["USERID"]));
            JsonResponse jr = new JsonResponse
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult AuditPass(string bill)
        {
            // Approves a single bill through the DAL's Audit call with the same flow key and
            // returns the raw DBResult.
            DBResult dbr = ForeignPayDAL.Audit("FeeSettleAudit", Convert.ToString(this.Session["USERID"]), bill);
            string sjr = JsonConvert.Serialize(dbr);
            return new ContentResult
            {
                Content = sjr
            };
        }

    }
}
