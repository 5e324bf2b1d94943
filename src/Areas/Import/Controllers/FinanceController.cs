/*
 * Backs the import finance screens. Six actions render views, and the rest are JSON endpoints for
 * finance records, their fee lines, linked trade bodies, lending banks and bank settlements. Each
 * endpoint deserializes the posted strings, passes them to FinanceDAL or to the generic
 * ModelObjectRepository/ModelObjectDB, and serializes the outcome into a ContentResult. That
 * outcome is an anonymous {success, message, total, data} object, a JsonResponse, or the raw
 * DBResult. Multi-table writes run as separate calls in a fixed order, each later step guarded by
 * the earlier Success, and many end with p_update_Finance for the affected F_NO. The current user
 * is read from Session["USERID"] and Session["SHOWNAME"].
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.Import.DAL.Finance;
using CalbeRo.Areas.Import.Models.Finance;
using CalbeRo.Areas.TruckMng.Models.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class FinanceController : Controller
    {
        /// <summary>
        /// Index/Edit, AppIndex/AppEdit and BankStlIndex/BankStlEdit only return their views with
        /// no model; all data reaches those pages through the JSON actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult AppIndex()
        {
            return View();
        }

        public ActionResult AppEdit()
        {
            return View();
        }

        public ActionResult BankStlIndex()
        {
            return View();
        }

        public ActionResult BankStlEdit()
        {
            return View();
        }

        //业务列表
        public ContentResult GetDataList(int start, int limit, string condition, string sort)
        {
            // condition is passed unchanged as the filter and the whole result is loaded before
            // paging in memory, so total is the full match count. For example, start=20 and
            // limit=10 over 25 rows returns rows 21 to 25 with total 25.
            var sql = condition;
            var list = FinanceDAL.GetDataList(sql, sort);
            var enuList = list.Skip(start).Take(limit);

            var jr = new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                data = enuList.ToList()
            };
            string strJson = JsonConvert.Serialize(jr);
            return new ContentResult { Content = strJson };
        }

        //创建实体数据
        public ContentResult GetData(string handle, string condition)
        {
            // With handle "edit" the first row matching condition is loaded. Any other handle, or
            // an edit that matches nothing, yields a new record stamped with the session user id
            // and display name; Convert.ToString turns a missing session value into an empty
            // string.
            Financemb model = null;

            if (handle == "edit")
            {
                var sql = condition;
                var list = FinanceDAL.GetDataList(sql, "");
                if (list.Count > 0)
                    model = list[0];
            }

            if (model == null)
            {
                model = new Financemb();
                model.OP = Convert.ToString(Session["USERID"]);
                model.OPREF = Convert.ToString(Session["SHOWNAME"]);
            }

            var jr = new
            {
                success = true,
                message = "查询成功",
                data = model
            };

            string strJson = JsonConvert.Serialize(jr);
            return new ContentResult { Content = strJson };
        }


        //删除
        public ContentResult Delete(String data)
        {
            // Deletion is refused while FinanceDAL.GetFeeCount reports fees for this F_NO, so the
            // client must remove those fees before the record can go.
            var model = JsonConvert.Deserialize<Financemb>(data);
            JsonResponse jr;
            var trade = FinanceDAL.GetFeeCount(model.F_NO);
            if (trade)
            {
                jr = new JsonResponse { Success = false, Message = "此票业务存在费用，请先删除费用才能删除此票业务！" };
                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
            // F_NO is captured before the delete so the cleanup calls below can still target the
            // removed record.
            var tradeno = model.F_NO;
            ModelObjectDB mdb = new ModelObjectDB();
            var result = mdb.Delete(model);
            if (result.Success)
            {
                // Cleanup runs only after the main row is deleted. Details are removed first, then
                // the trade bodies linked through c.F_NO are read and handed to DelBill, whose
                // result replaces the delete result in the response. If the main delete fails,
                // nothing else is touched.
                FinanceDAL.DeleteDetail(tradeno);
                var body = FinanceDAL.GetBodyList("c.F_NO='" + SqlQuote(tradeno) + "'");
                result = FinanceDAL.DelBill(tradeno, body);
            }
            jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        //保存
        public ContentResult Save(string opstatus, string data, string FinanceFee, string FinanceBank)
        {
            // opstatus "add" marks an insert and takes a fresh F_NO from PubSysDAL.GetBillNo
            // before saving, so the reload at the end can find the new row. "edit" marks an
            // update, and any other value marks the record for deletion.
            Financemb model = JsonConvert.Deserialize<Financemb>(data);
            var inserted = JsonConvert.Deserialize<List<MsChFee>>(FinanceFee);
            var removed = JsonConvert.Deserialize<List<MsChFee>>("");
            var FinanceBanklist = JsonConvert.Deserialize<List<FinanceBank>>(FinanceBank);
            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Insert;
                model.ModelUIStatus = "I";
                model.F_NO = PubSysDAL.GetBillNo("0206");
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update;
                model.ModelUIStatus = "E";
            }
            else
                model.DbOperationType = DbOperationType.Delete;
            // Empty date strings become null before saving; non-empty values pass through
            // unchanged.
            if (model.STARTDATE == "")
                model.STARTDATE = null;
            if (model.ENDDATE == "")
                model.ENDDATE = null;
            if (model.BANKENDDATE == "")
                model.BANKENDDATE = null;
            ModelObjectRepository mdr = new ModelObjectRepository();
            // The header and the posted fee lines go to the repository in one Save call. Bank rows
            // are written only after it succeeds, so a failed save leaves the bank list as it was.
            DBResult result = mdr.Save(model, inserted.ToModelObjectList(), removed.ToModelObjectList());

            if (result.Success)
                FinanceDAL.SaveBank(model.F_NO, FinanceBanklist);

            // The response carries the save result plus a fresh read of the record by F_NO, so the
            // client sees the stored values, including a newly assigned F_NO.
            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message, Data = FinanceDAL.GetData("F_NO='" + SqlQuote(model.F_NO) + "'", "") };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        //审核保存
        public ContentResult AuditSave(string opstatus, string data, string FinanceFee, string FinanceBank)
        {
            // Follows the same flow as Save, with two additions. The status is forced before
            // saving, and after a successful save FinanceDAL.AuditFinancelStatus runs for the
            // F_NO, following SaveBank.
            Financemb model = JsonConvert.Deserialize<Financemb>(data);
            var inserted = JsonConvert.Deserialize<List<MsChFee>>(FinanceFee);
            var removed = JsonConvert.Deserialize<List<MsChFee>>("");
            var FinanceBanklist = JsonConvert.Deserialize<List<FinanceBank>>(FinanceBank);

            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Insert;
                model.ModelUIStatus = "I";
                model.F_NO = PubSysDAL.GetBillNo("0206");
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update;
                model.ModelUIStatus = "E";
            }
            else
                model.DbOperationType = DbOperationType.Delete;
            // The status text is assigned for every opstatus, including the delete branch, and is
            // written in the same repository Save as the rest of the header.
            model.F_STATUS = "已融出";
            if (model.STARTDATE == "")
                model.STARTDATE = null;
            if (model.ENDDATE == "")
                model.ENDDATE = null;
            if (model.BANKENDDATE == "")
                model.BANKENDDATE = null;
            ModelObjectRepository mdr = new ModelObjectRepository();
            DBResult result = mdr.Save(model, inserted.ToModelObjectList(), removed.ToModelObjectList());

            if (result.Success)
                FinanceDAL.SaveBank(model.F_NO, FinanceBanklist);

            // Guarded by the same save result as SaveBank, but the return values of neither call
            // feed into the response.
            if (result.Success)
                FinanceDAL.AuditFinancelStatus(model.F_NO);


            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message, Data = FinanceDAL.GetData("F_NO='" + SqlQuote(model.F_NO) + "'", "") };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        //费用查询
        public ContentResult GetFinanceBody(int start, int limit, string condition, string sort = "")
        {
            // Pages in memory like GetDataList, reading rows from FinanceDAL.GetFinanceList; sort
            // may be omitted and defaults to an empty string.
            var sql = condition;

            var list = FinanceDAL.GetFinanceList(sql, sort);
            var enuList = list.Skip(start).Take(limit);

            var jr = new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                data = enuList.ToList()
            };
            string strJson = JsonConvert.Serialize(jr);
            return new ContentResult { Content = strJson };
        }

        //票列表
        public ContentResult GetBodyList(string condition)
        {
            // Returns every matching trade body without paging, so total always equals the number
            // of rows in data.
            var sql = condition;

            var list = FinanceDAL.GetBodyList(sql);

            var jr = new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                data = list.ToList()
            };
            string strJson = JsonConvert.Serialize(jr);
            return new ContentResult { Content = strJson };
        }

        //添加票列表
        public ContentResult GetBodyAddList(string condition)
        {
            var sql = condition;

            // Uses the same unpaged response shape as GetBodyList, with rows from
            // FinanceDAL.GetBodyAddList.
            var list = FinanceDAL.GetBodyAddList(sql);

            var jr = new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                data = list.ToList()
            };
            string strJson = JsonConvert.Serialize(jr);
            return new ContentResult { Content = strJson };
        }

        //添加票
        public ContentResult AddBill(string billno, string addbody)
        {

            // If addbody deserializes to null, FinanceDAL.AddBill is not called and the response
            // carries the values of a freshly constructed DBResult.
            var saveadddata = JsonConvert.Deserialize<List<FinanceTradeBody>>(addbody);
            DBResult result = new DBResult();
            if (saveadddata != null)
            {
                result = FinanceDAL.AddBill(billno, saveadddata);
            }
            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        //删除票
        public ContentResult DelBill(string data, string billno)
        {
            // The posted rows go to FinanceDAL.DelBill for billno. Delete reuses the same DAL call
            // with the bodies it reads itself.
            var savedeldata = JsonConvert.Deserialize<List<FinanceTradeBody>>(data);
            var result = FinanceDAL.DelBill(billno, savedeldata);


            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        public ContentResult SubmitAudit(string bill)
        {
            // The DBResult is serialized directly, so the audit actions answer with its own fields
            // rather than the JsonResponse shape the save and delete actions use. The session user
            // id goes to the DAL with the bill.
            DBResult result = FinanceDAL.SubmitAudit(Convert.ToString(Session["USERID"]), bill);

            var strbill = JsonConvert.Serialize(result);
            return new ContentResult { Content = strbill };
        }

        public ContentResult SubmitAuditBack(string bill)
        {
            // Counterpart of SubmitAudit: it calls FinanceDAL.SubmitAuditBack with the same
            // session user id and the same response shape.
            DBResult result = FinanceDAL.SubmitAuditBack(Convert.ToString(Session["USERID"]), bill);

            var strbill = JsonConvert.Serialize(result);
            return new ContentResult { Content = strbill };
        }


        public ContentResult SubmitAuditList(string bills)
        {
            // Batch form: the bills string goes unchanged to FinanceDAL.SubmitAuditList together
            // with the session user id.
            DBResult result = FinanceDAL.SubmitAuditList(Convert.ToString(Session["USERID"]), bills);

            var strbill = JsonConvert.Serialize(result);
            return new ContentResult { Content = strbill };
        }

        public ContentResult SubmitAuditBackList(string bills)
        {
            // Batch form of SubmitAuditBack, again passing bills unchanged with the session user
            // id.
            DBResult result = FinanceDAL.SubmitAuditBackList(Convert.ToString(Session["USERID"]), bills);

            var strbill = JsonConvert.Serialize(result);
            return new ContentResult { Content = strbill };
        }

        //融出银行列表
        public ContentResult GetBankList(string condition)
        {
            var sql = condition;

            // Returns the lending bank rows matching condition without paging.
            var list = FinanceDAL.GetBankList(sql);

            var jr = new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                data = list.ToList()
            };
            string strJson = JsonConvert.Serialize(jr);
            return new ContentResult { Content = strJson };
        }

        //删除银行
        public ContentResult DeleteBank(string F_NO, string data)
        {
            // FinanceDAL.DeleteBank returns a status code, and each of 1, 0, -1 and -2 maps to its
            // own message; only 1 counts as success. An empty data string skips the call and
            // reports code 0. Any other code leaves result as constructed.
            int isSuccess = 0;
            var result = new DBResult();

            if (!string.IsNullOrEmpty(data))
            {
                isSuccess = FinanceDAL.DeleteBank(data);
            }

            if (isSuccess == 1)
            {
                result.Success = true;
                result.Message = "删除成功！";
            }
            else if (isSuccess == 0)
            {
                result.Success = false;
                result.Message = "出现错误,未删除！";
            }
            else if (isSuccess == -1)
            {
                result.Success = false;
                result.Message = "有异常,删除失败！";
            }
            else if (isSuccess == -2)
            {
                result.Success = false;
                result.Message = "删除异常,事务已回滚成功！";
            }

            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }


        //创建实体数据
        public ContentResult GetBankStlData(string handle, string condition)
        {
            // Works like GetData for settlement records. A new record gets a fresh GUID string as
            // GID, the session user, and F_TYPE "3"; "edit" loads the first match from
            // GetFinanceList.
            FinanceBodymb model = null;

            if (handle == "edit")
            {
                var sql = condition;
                var list = FinanceDAL.GetFinanceList(sql, "");
                if (list.Count > 0)
                    model = list[0];
            }

            if (model == null)
            {
                model = new FinanceBodymb();
                model.GID = Guid.NewGuid().ToString();
                model.OP = Convert.ToString(Session["USERID"]);
                model.OPREF = Convert.ToString(Session["SHOWNAME"]);
                model.F_TYPE = "3";
            }

            var jr = new
            {
                success = true,
                message = "查询成功",
                data = model
            };

            string strJson = JsonConvert.Serialize(jr);
            return new ContentResult { Content = strJson };
        }
        //保存
        public ContentResult SaveBankStl(string opstatus, string data)
        {
            // Uses the same opstatus mapping as Save, including a new F_NO from GetBillNo with the
            // same code. The record is saved alone with no child lists, then re-read through
            // FinanceDAL.GetFinanceData for the response.
            FinanceBodymb model = JsonConvert.Deserialize<FinanceBodymb>(data);

            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Insert;
                model.ModelUIStatus = "I";
                model.F_NO = PubSysDAL.GetBillNo("0206");
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update;
                model.ModelUIStatus = "E";
            }
            else
                model.DbOperationType = DbOperationType.Delete;

            ModelObjectRepository mdr = new ModelObjectRepository();
            DBResult result = mdr.Save(model);

            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message, Data = FinanceDAL.GetFinanceData("F_NO='" + SqlQuote(model.F_NO) + "'", "") };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }


        //删除
        public ContentResult DeleteBankStl(String data)
        {
            // Deletes the settlement record, then reads the finance records linked by d.F_NO and
            // unlinks them through DelBankStlBill. p_update_Finance then runs for each linked F_NO
            // whatever DelBankStlBill returned, while the response reports DelBankStlBill's
            // result.
            var model = JsonConvert.Deserialize<FinanceBodymb>(data);
            var tradeno = model.F_NO;
            ModelObjectDB mdb = new ModelObjectDB();
            var result = mdb.Delete(model);
            if (result.Success)
            {
                List<Financemb> list = FinanceDAL.GetBankStlDetailList(" d.F_NO='" + SqlQuote(tradeno) + "'", "");
                result = FinanceDAL.DelBankStlBill(tradeno, list);
                // Guards the loop against a null list from GetBankStlDetailList.
                if (list != null)
                {
                    foreach (var fno in list)
                    {
                        FinanceDAL.p_update_Finance(fno.F_NO);
                    }
                }
            }
            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        //添加票
        public ContentResult AddBankStlBill(string billno, string addbody)
        {
            // After a successful link, p_update_Finance runs for each added record's own F_NO
            // rather than for billno. Two added records therefore mean two calls, and nothing runs
            // when linking fails or addbody is null.
            var saveadddata = JsonConvert.Deserialize<List<Financemb>>(addbody);
            var result = new DBResult();
            if (saveadddata != null)
            {
                result = FinanceDAL.AddBankStlBill(billno, saveadddata);
                if (result.Success)
                {
                    if (saveadddata != null)
                    {
                        foreach (var no in saveadddata)
                        {
                            FinanceDAL.p_update_Finance(no.F_NO);
                        }
                    }
                }
            }
            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        //删除票
        public ContentResult DelBankStlBill(string data, string billno)
        {
            // Unlinks the posted records from billno. Unlike DeleteBankStl and AddBankStlBill,
            // this action makes no p_update_Finance calls afterwards.
            var savedeldata = JsonConvert.Deserialize<List<Financemb>>(data);
            var result = FinanceDAL.DelBankStlBill(billno, savedeldata);

            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        public ContentResult GetAddBankFinalList(int start, int limit, string condition, string sort)
        {
            var sql = condition;

            // Pages in memory like GetDataList, reading rows from FinanceDAL.GetAddBankFinalList.
            var list = FinanceDAL.GetAddBankFinalList(sql, sort);
            var enuList = list.Skip(start).Take(limit);

            var jr = new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                data = enuList.ToList()
            };
            string strJson = JsonConvert.Serialize(jr);
            return new ContentResult { Content = strJson };
        }

        //结算业务列表
        public ContentResult GetBankStlDetailList(int start, int limit, string condition, string sort)
        {
            var sql = condition;
            // Pages the finance records linked to settlements in memory. DeleteBankStl uses the
            // same DAL query with a d.F_NO filter.
            var list = FinanceDAL.GetBankStlDetailList(sql, sort);
            var enuList = list.Skip(start).Take(limit);

            var jr = new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                data = enuList.ToList()
            };
            string strJson = JsonConvert.Serialize(jr);
            return new ContentResult { Content = strJson };
        }

        public ContentResult SubmitBankStl(string bill, string body)
        {
            // The settlement header and its finance rows arrive as two JSON strings. They go to
            // FinanceDAL.SubmitBankStl with the session user id, and the DBResult is returned
            // as-is.
            var model = JsonConvert.Deserialize<FinanceBodymb>(bill);
            var list = JsonConvert.Deserialize<List<Financemb>>(body);

            DBResult result = FinanceDAL.SubmitBankStl(model, list, Convert.ToString(Session["USERID"]));

            var strbill = JsonConvert.Serialize(result);
            return new ContentResult { Content = strbill };
        }

        public ContentResult SubmitBackBankStl(string bill)
        {
            // Only the header is deserialized and passed on; unlike SubmitBankStl, no user id is
            // sent.
            var model = JsonConvert.Deserialize<FinanceBodymb>(bill);

            DBResult result = FinanceDAL.SubmitBackBankStl(model);

            var strbill = JsonConvert.Serialize(result);
            return new ContentResult { Content = strbill };
        }

        public ContentResult SaveBody(string F_NO, string body)
        {
            // Bodies are saved with the last argument false, and p_update_Finance runs for F_NO
            // only when that save succeeds. A null list skips both and returns a fresh DBResult.
            var list = JsonConvert.Deserialize<List<FinanceBodymb>>(body);
            DBResult result = new DBResult();
            if (list != null)
            {
                result = FinanceDAL.SaveBody(F_NO, list, false);
                if (result.Success)
                {
                    FinanceDAL.p_update_Finance(F_NO);
                }
            }
            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        //生成费用
        public ContentResult CreateBodyFee(string F_NO, string body)
        {
            // Fee creation must come first: FinanceDAL.CreateBodyFee returns a status code, and
            // only 1 lets the bodies be saved. Any other code leaves the fresh DBResult in place,
            // and p_update_Finance runs only when result.Success is true.
            var list = JsonConvert.Deserialize<List<FinanceBodymb>>(body);
            DBResult result = new DBResult();
            int isSuccess = 0;
            if (list != null)
            {
                //先生成费用
                isSuccess = FinanceDAL.CreateBodyFee(F_NO, list, Convert.ToString(Session["USERID"]));
                // SaveBody gets true here, against false in the SaveBody action, and is reached
                // only after fee creation reported 1.
                if (isSuccess == 1)
                    result = FinanceDAL.SaveBody(F_NO, list, true);

                if (result.Success)
                {
                    FinanceDAL.p_update_Finance(F_NO);
                }
            }
            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// Not exposed as an action. Inserts one import_finance_body row per import_main row
        /// matched by feesql, each with a new newid() value, the quoted F_NO and that row's
        /// contractno, and returns the affected row count. feesql is appended as SQL text after
        /// "where", so it must be a complete condition.
        /// </summary>
        [NonAction]
        public int AddFinance(string F_NO, string feesql)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" insert into import_finance_body select newid() GID, '" + SqlQuote(F_NO) + "' as F_NO,contractno  from import_main where " + feesql);
            return setAddFinance(strSql);
        }

        /// <summary>
        /// Runs the built text on the Enterprise Library default database and returns the
        /// affected-row count from ExecuteNonQuery; if feesql matches three import_main rows, it
        /// returns 3.
        /// </summary>
        private static int setAddFinance(StringBuilder strSql)
        {
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            result = db.ExecuteNonQuery(CommandType.Text, strSql.ToString());
            return result;
        }

        public ContentResult DeleteBody(string F_NO, string data)
        {
            int isSuccess = 0;
            // Uses the same status-code mapping as DeleteBank, but here F_NO is used: on code 1,
            // p_update_Finance runs for it before the success message is set.
            var modelDel = data;
            var result = new DBResult();
            if (!string.IsNullOrEmpty(modelDel))
            {
                isSuccess = FinanceDAL.DeleteBody(modelDel);
            }
            if (isSuccess == 1)
            {
                FinanceDAL.p_update_Finance(F_NO);
                result.Success = true;
                result.Message = "删除成功！";
            }
            else if (isSuccess == 0)
            {
                result.Success = false;
                result.Message = "出现错误,未删除！";
            }
            else if (isSuccess == -1)
            {
                result.Success = false;
                result.Message = "有异常,删除失败！";
            }
            else if (isSuccess == -2)
            {
                result.Success = false;
                result.Message = "删除异常,事务已回滚成功！";
            }
            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }


        /// <summary>
        /// Executes the given SQL text on the default database and returns the number of affected
        /// rows.
        /// </summary>
        private static int setDelFinance(StringBuilder strSql)
        {
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            result = db.ExecuteNonQuery(CommandType.Text, strSql.ToString());
            return result;
        }

        /// <summary>
        /// Doubles every single quote so a value stays inside one quoted SQL literal: AB'C becomes
        /// AB''C. A null input is returned as null.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }

}
