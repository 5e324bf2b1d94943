/*
 * Serves the cheque and cheque-book screens. View actions return pages, and JSON actions query,
 * save, delete, lock and print cheque records and cheque books through ChChequeDAL and
 * ModelObjectDB. Session values USERID, COMPANYID and SHOWNAME scope queries and stamp new
 * records, and Convert.ToString turns a missing session value into an empty string. A cheque
 * normally moves through GetData to fill the form, then Save, which also marks its cheque number
 * as used, and then Delete or DeleteUp, which release or retire that number. Cheque books follow
 * the same pattern, with CreateBookitems generating their cheque numbers and the Lock actions
 * acting on those items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using HcUtility.Comm;
using HcUtility.Core;

using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Comm;
using CalbeRo.Areas.Account.Models.Chfee_cheque;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.Areas.Account.Controllers
{	
	[JsonRequestBehavior]
	public class Chfee_chequeController : Controller 
	{
		#region 视图呈现
		
		public ActionResult Index()
		{
			return View();
		}
		
		public ActionResult Edit()
		{
			return View();
		}
		
		public ActionResult BookEdit()
		{
			return View();
		}

		public ActionResult BookIndex()
		{
			return View();
		}
		#endregion
			
		#region 数据查询及记录操作
				
		/// <summary>
		/// Loads every matching row and then pages in memory, so totalCount is the full match
		/// count. For example, 25 rows with start 20 and limit 10 return rows 21 to 25 with
		/// totalCount 25.
		/// </summary>
		public ContentResult GetDataList(int start, int limit, string sort, string condition)
		{
			List<ChCheque> dataList = DAL.Chfee_Cheque.ChChequeDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
			var dataPager = dataList.Skip(start).Take(limit);
			
			var response = new { success = true, Message = "查询成功", totalCount = dataList.Count, data = dataPager.ToList() }; 
			
			return new ContentResult { Content = JsonConvert.Serialize(response) };
		}
		
		/// <summary>
		/// With handle "edit" the first row matching condition is returned. If nothing matches, or
		/// for any other handle, an empty ChCheque is returned instead. Only "add" stamps the
		/// creator and company from the session, so an edit with no match gets no creator fields.
		/// </summary>
		public ContentResult GetData(string handle, string condition)
		{
			ChCheque org = null;
			if (handle == "edit") {
				List<ChCheque> orgList = DAL.Chfee_Cheque.ChChequeDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), null);
				if (orgList.Count > 0) org = orgList[0];
			}
			
			if (org == null){
				org = new ChCheque();
			} 
			if (handle == "add"){
				org.CREATEUSER = Convert.ToString(Session["USERID"]);
				org.CREATEUSERREF = Convert.ToString(Session["SHOWNAME"]);
				org.COMPANYID = Convert.ToString(Session["COMPANYID"]);
			}
			
			var response = new { success = true, Message = "查询成功", data = org }; 
			return new ContentResult{Content = JsonConvert.Serialize(response)};
		}
		
		/// <summary>
		/// opstatus "add" inserts and "edit" updates. Any other value, including null, is saved as
		/// a delete. For an insert the server assigns GID, BILLNO, company, creator and time,
		/// overriding what the client sent.
		/// </summary>
		public ContentResult Save(string opstatus, string data)
		{
			ChCheque fModel = JsonConvert.Deserialize<ChCheque>(data);
			
			if (opstatus == "add") {
				fModel.GID = Guid.NewGuid().ToString();
				fModel.BILLNO = PubSysDAL.GetBillNo("0601");
				fModel.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                fModel.CREATEUSER = Convert.ToString(Session["USERID"]);
				fModel.CREATETIME = System.DateTime.Now.ToString();
				fModel.DbOperationType = HcUtility.Comm.DbOperationType.INSERT;
			} else if (opstatus == "edit") {
				fModel.DbOperationType = HcUtility.Comm.DbOperationType.UPDATE;
				fModel.ModelUIStatus = "E";				
			} else {
				fModel.DbOperationType = HcUtility.Comm.DbOperationType.DELETE;
			}
			
			// The bill number is kept so the stored row can be read back after saving. On an
			// insert it is the number just assigned.
			string billno = fModel.BILLNO;
			// An empty make time becomes null so that no empty string is written to that field.
			if (fModel.CHEQUEMAKETIME == "") fModel.CHEQUEMAKETIME = null;
			// This builds a digit string of the amount in fen. For a numeric amount of 1234.5, the
			// format gives "1234.50" and removing the dot gives "123450".
			string amount = string.Format("{0:0.00}", fModel.CHEQUEAMOUNT);
			amount = amount.Replace(".", "");
			// Each call fills one printed digit box from the same digit string, with positions 1
			// to 10 going to FEN up through QIANWAN. The currency is passed along with every
			// position.
			fModel.FEN = CalbeRo.Areas.Account.DAL.Chfee_Cheque.ChChequeDAL.Amount2STR(amount, 1, fModel.CHEQUECURRENCY);
			fModel.JIAO = CalbeRo.Areas.Account.DAL.Chfee_Cheque.ChChequeDAL.Amount2STR(amount, 2, fModel.CHEQUECURRENCY);
			fModel.YUAN = CalbeRo.Areas.Account.DAL.Chfee_Cheque.ChChequeDAL.Amount2STR(amount, 3, fModel.CHEQUECURRENCY);
			fModel.SHI = CalbeRo.Areas.Account.DAL.Chfee_Cheque.ChChequeDAL.Amount2STR(amount, 4, fModel.CHEQUECURRENCY);
			fModel.BAI = CalbeRo.Areas.Account.DAL.Chfee_Cheque.ChChequeDAL.Amount2STR(amount, 5, fModel.CHEQUECURRENCY);
			fModel.QIAN = CalbeRo.Areas.Account.DAL.Chfee_Cheque.ChChequeDAL.Amount2STR(amount, 6, fModel.CHEQUECURRENCY);
			fModel.WAN = CalbeRo.Areas.Account.DAL.Chfee_Cheque.ChChequeDAL.Amount2STR(amount, 7, fModel.CHEQUECURRENCY);
			fModel.SHIWAN = CalbeRo.Areas.Account.DAL.Chfee_Cheque.ChChequeDAL.Amount2STR(amount, 8, fModel.CHEQUECURRENCY);
			fModel.BAIWAN = CalbeRo.Areas.Account.DAL.Chfee_Cheque.ChChequeDAL.Amount2STR(amount, 9, fModel.CHEQUECURRENCY);
			fModel.QIANWAN = CalbeRo.Areas.Account.DAL.Chfee_Cheque.ChChequeDAL.Amount2STR(amount, 10, fModel.CHEQUECURRENCY);

			ModelObjectDB modeldb = new ModelObjectDB();
			DBResult rst = modeldb.Save(fModel,"");
			// The cheque number is marked as used for its bank only after the save succeeds, so a
			// failed save leaves the number free.
			if (rst.Success) DAL.Chfee_Cheque.ChChequeDAL.UpdateCheNoUse(fModel.CHEQUENO, fModel.BANKID, Convert.ToString(Session["USERID"]));
			
			// The record is reloaded by BILLNO, with apostrophes doubled by QuoteLiteral, so the
			// client gets the row as stored. After a delete, this lookup finds whatever the DAL
			// returns for a missing bill.
			JsonResponse response = new JsonResponse { 
				Success = rst.Success,
				Message = rst.Message, 
				Data = DAL.Chfee_Cheque.ChChequeDAL.GetData(" BILLNO='" + QuoteLiteral(billno) + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]))
			};
			return new ContentResult { Content = JsonConvert.Serialize(response) };
		}

		/// <summary>
		/// Physically removes the cheque record. Only on success is its cheque number released
		/// through UpdateCheNoCancelUse, which undoes the marking done in Save.
		/// </summary>
		public ContentResult Delete(string data)
		{
            ChCheque fModel = JsonConvert.Deserialize<ChCheque>(data);
			DBResult rst;
			ModelObjectDB modeldb = new ModelObjectDB();
			rst = modeldb.Delete(fModel);

            if (rst.Success) DAL.Chfee_Cheque.ChChequeDAL.UpdateCheNoCancelUse(fModel.CHEQUENO, fModel.BANKID);

            JsonResponse response = new JsonResponse { 
				Success = rst.Success, 
				Message = rst.Message
			};
			return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
		#endregion

        /// <summary>
        /// Instead of removing the row, UpdateDelete flags it by BILLNO with the current user. The
        /// cheque number is then updated through UpdateCheNoDelete only when that flag succeeds.
        /// </summary>
        public ContentResult DeleteUp(string data)
		{
            ChCheque fModel = JsonConvert.Deserialize<ChCheque>(data);
            DBResult rst = DAL.Chfee_Cheque.ChChequeDAL.UpdateDelete(fModel.BILLNO, Convert.ToString(Session["USERID"]));
            if (rst.Success) DAL.Chfee_Cheque.ChChequeDAL.UpdateCheNoDelete(fModel.CHEQUENO, fModel.BANKID, Convert.ToString(Session["USERID"]));

            JsonResponse response = new JsonResponse { 
				Success = rst.Success, 
				Message = rst.Message
			};
			return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        //查询支票号码
        public ContentResult GetChequeNo(string condition)
        {
            // The company filter is always added. With no condition it stands alone, for example "
            // b.COMPANYID='C1'". Otherwise it is joined with AND, so the caller's condition must
            // already use the alias b where needed.
            if (condition == null || condition == "")
            {
                condition = " b.COMPANYID='" + Convert.ToString(Session["COMPANYID"]) + "'";
            }
            else
            {
                condition = condition + " AND b.COMPANYID='" + Convert.ToString(Session["COMPANYID"]) + "'";
            }
            List<ChInvoiceNo> dataList = DAL.Chfee_Cheque.ChChequeDAL.GetChequeNo(condition);
            var response = new { success = true, Message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        //锁定支票
        public ContentResult Lock(string bill)
        {
            // The DBResult is serialized as is, not wrapped in JsonResponse, so the client sees
            // DBResult's own property names here and in the other lock actions.
            DBResult rst = DAL.Chfee_Cheque.ChChequeDAL.Lock(bill);
            string status = JsonConvert.Serialize(rst);

            return new ContentResult { Content = status };
        }

        //取消锁定支票
        public ContentResult UnLock(string bill)
        {
            DBResult rst = DAL.Chfee_Cheque.ChChequeDAL.UnLock(bill);
            string status = JsonConvert.Serialize(rst);

            return new ContentResult { Content = status };
        }

        //锁定支票
        public ContentResult LockList(string bills)
        {
            // The bills string is passed to the DAL unchanged. This action and UnLockList are the
            // multi-record versions of Lock and UnLock.
            DBResult rst = DAL.Chfee_Cheque.ChChequeDAL.LockList(bills);
            string status = JsonConvert.Serialize(rst);

            return new ContentResult { Content = status };
        }

        //取消锁定支票
        public ContentResult UnLockList(string bills)
        {
            DBResult rst = DAL.Chfee_Cheque.ChChequeDAL.UnLockList(bills);
            string status = JsonConvert.Serialize(rst);

            return new ContentResult { Content = status };
        }

        /// <summary>
        /// Records that the cheque with this bill number was printed. Only the success flag and
        /// message are returned.
        /// </summary>
        public ContentResult UpdatePrint(string billno)
        {
            DBResult rst = DAL.Chfee_Cheque.ChChequeDAL.UpdatePrint(billno);
            JsonResponse response = new JsonResponse
            {
                Success = rst.Success,
                Message = rst.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }


        #region 支票票册
        /// <summary>
        /// Same in-memory paging as GetDataList, but the books are scoped by company only, not by
        /// user.
        /// </summary>
        public ContentResult GetBookDataList(int start, int limit, string sort, string condition)
        {
            List<ChChequeBook> dataList = DAL.Chfee_Cheque.ChChequeDAL.GetBookDataList(condition, Convert.ToString(Session["COMPANYID"]), sort);
            var dataPager = dataList.Skip(start).Take(limit);

            var response = new { success = true, Message = "查询成功", totalCount = dataList.Count, data = dataPager.ToList() };

            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// Mirrors GetData for cheque books. "edit" takes the first match, anything else gets a new
        /// ChChequeBook, and "add" stamps creator and company.
        /// </summary>
        public ContentResult GetBookData(string handle, string condition)
        {
            ChChequeBook org = null;
            if (handle == "edit")
            {
                List<ChChequeBook> orgList = DAL.Chfee_Cheque.ChChequeDAL.GetBookDataList(condition, Convert.ToString(Session["COMPANYID"]), null);
                if (orgList.Count > 0) org = orgList[0];
            }

            if (org == null)
            {
                org = new ChChequeBook();
            }
            if (handle == "add")
            {
                org.CREATEUSER = Convert.ToString(Session["USERID"]);
                org.CREATEUSERREF = Convert.ToString(Session["SHOWNAME"]);
                org.COMPANYID = Convert.ToString(Session["COMPANYID"]);
            }

            var response = new { success = true, Message = "查询成功", data = org };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// Same opstatus rules as Save, but no bill number is assigned and the amount is not split
        /// into digit fields. Cheque numbers are not marked or released here.
        /// </summary>
        public ContentResult SaveBook(string opstatus, string data)
        {
            ChChequeBook fModel = JsonConvert.Deserialize<ChChequeBook>(data);

            if (opstatus == "add")
            {
                fModel.GID = Guid.NewGuid().ToString();
                fModel.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                fModel.CREATEUSER = Convert.ToString(Session["USERID"]);
                fModel.CREATETIME = System.DateTime.Now.ToString();
                fModel.DbOperationType = HcUtility.Comm.DbOperationType.INSERT;
            }
            else if (opstatus == "edit")
            {
                fModel.DbOperationType = HcUtility.Comm.DbOperationType.UPDATE;
                fModel.ModelUIStatus = "E";
            }
            else
            {
                fModel.DbOperationType = HcUtility.Comm.DbOperationType.DELETE;
            }

            // GID is read after an insert has assigned a new GUID, so the reload below finds the
            // new book. For edit or delete it is the GID the client sent.
            string gid = fModel.GID;

            ModelObjectDB modeldb = new ModelObjectDB();
            DBResult rst = modeldb.Save(fModel, "");

            JsonResponse response = new JsonResponse
            {
                Success = rst.Success,
                Message = rst.Message,
                Data = DAL.Chfee_Cheque.ChChequeDAL.GetBookData(" GID='" + QuoteLiteral(gid) + "'", Convert.ToString(Session["COMPANYID"]))
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// The check for issued cheques runs before anything is deleted. If any exist, the book is
        /// kept and a failure message is returned without touching the database.
        /// </summary>
        public ContentResult DeleteBook(string data)
        {
            ChChequeBook fModel = JsonConvert.Deserialize<ChChequeBook>(data);

            //删除前，判断开出基层中是否已开支票！
            bool isdetail = DAL.Chfee_Cheque.ChChequeDAL.GetMakeOutCount(fModel.GID);
            if (isdetail)
            {
                JsonResponse response = new JsonResponse
                {
                    Success = false,
                    Message = "此票册已有开出支票，不允许删除！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }

            DBResult rst;
            ModelObjectDB modeldb = new ModelObjectDB();
            rst = modeldb.Delete(fModel);

            JsonResponse response2 = new JsonResponse
            {
                Success = rst.Success,
                Message = rst.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response2) };
        }

        //生成支票号码
        public ContentResult CreateBookitems(string data)
        {
            // The whole posted book is handed to the DAL together with the user id, and the DAL
            // generates the book's cheque number items.
            ChChequeBook fModel = JsonConvert.Deserialize<ChChequeBook>(data);
            DBResult result = DAL.Chfee_Cheque.ChChequeDAL.CreateBookitems(fModel, Convert.ToString(Session["USERID"]));
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        //锁定票册支票明细
        public ContentResult LockBookitems(string data)
        {
            // The posted JSON must be an array of detail items. All of them go to the DAL in a
            // single call, and one combined result is returned.
            List<ChChequeBookdetail> fModel = JsonConvert.Deserialize<List<ChChequeBookdetail>>(data);
            DBResult result = DAL.Chfee_Cheque.ChChequeDAL.LockBookitems(fModel);
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        //取消锁定票册支票明细
        public ContentResult CancelLockBookitems(string data)
        {
            List<ChChequeBookdetail> fModel = JsonConvert.Deserialize<List<ChChequeBookdetail>>(data);
            DBResult result = DAL.Chfee_Cheque.ChChequeDAL.CancelLockBookitems(fModel);
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        //查询票册支票明细
        public ContentResult GetBookitemsDataList(string condition, string sort)
        {
            // Unlike the other list actions, this one has no paging and no company filter is
            // added, so condition and sort alone decide the rows.
            List<ChChequeBookdetail> dataList = DAL.Chfee_Cheque.ChChequeDAL.GetBookitemsDataList(condition, sort);            
            var response = new { success = true, Message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() };

            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        #endregion
        #region 删除票册票面
        //删除（弃用）票册票面
        public ContentResult DeleteUpBook(string data)
        {            
            // Retires the book through the DAL by GID and user. This action does not make the
            // issued-cheque check that DeleteBook makes.
            ChChequeBook fModel = JsonConvert.Deserialize<ChChequeBook>(data);
            DBResult rst = DAL.Chfee_Cheque.ChChequeDAL.DeleteUpBook(fModel.GID, Convert.ToString(Session["USERID"]));
            JsonResponse response = new JsonResponse
            {
                Success = rst.Success,
                Message = rst.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        /// <summary>
        /// Doubles each apostrophe so that the value can sit inside a SQL string literal. For
        /// example, ab'c becomes ab''c, and null is returned as null.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
