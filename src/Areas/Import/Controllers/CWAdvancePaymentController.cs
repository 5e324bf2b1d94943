/*
 * Serves a record screen as JSON: grid lists paged in memory, a form loader, save and delete
 * through the model repository, and CreateVoucher, which turns one posted record into a two-line
 * accounting voucher. CreateDCVoucher reads the ledger settings from cw_design. It resolves the
 * bank account and the counterpart account and the customer's finance code, and builds a main line
 * and a child line on opposite sides. It inserts the voucher only if every check along the way
 * left the result successful. Each list or form endpoint is independent and reads its filter from
 * the condition string the client sends.
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.Import.DAL.CW;
using CalbeRo.Areas.Import.Models.CWAdvancePayment;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.Import.Controllers
{
	[JsonRequestBehavior]
	public class CWAdvancePaymentController : Controller
	{
		//
		// GET: /Import/CWAdvancePayment/
		public ActionResult Index()
		{
			return View();
		}

		public ActionResult Edit()
		{
			return View();
		}

		/// <summary>
		/// The DAL returns every row matching condition, and paging happens here with Skip/Take.
		/// totalCount is taken from the full list before paging, so with start=20 and limit=10 the
		/// grid receives rows 21–30 but still learns the total row count.
		/// </summary>
		public ContentResult GetDataList(int start, int limit, string sort, string condition)
		{
			var list = CWAdvancePaymentDAL.GetDataList(condition);
			var listPage = list.Skip(start).Take(limit);
			var json = JsonConvert.Serialize(new
			{
				success = true,
				Message = "查询成功",
				totalCount = list.Count,
				root = listPage.ToList()
			});
			return new ContentResult() { Content = json };
		}


		/// <summary>
		/// Same in-memory paging and totalCount rule as GetDataList, over the rows returned by
		/// GetDataList_Import.
		/// </summary>
		public ContentResult GetDataList_Import(int start, int limit, string sort, string condition)
		{
			var list = CWAdvancePaymentDAL.GetDataList_Import(condition);
			var listPage = list.Skip(start).Take(limit);
			var json = JsonConvert.Serialize(new
			{
				success = true,
				Message = "查询成功",
				totalCount = list.Count,
				root = listPage.ToList()
			});
			return new ContentResult() { Content = json };
		}

		/// <summary>
		/// Only handle "edit" queries the DAL, and it takes the first matching row. Any other
		/// handle, or an edit with no match, yields a new empty model, so the form always receives
		/// a Data object and success is always true.
		/// </summary>
		public ContentResult GetData(string handle, string condition)
		{
			CWAdvancePayment model = null;
			if (handle == "edit")
			{
				var list = CWAdvancePaymentDAL.GetDataList(condition);
				if (list.Count > 0) model = list[0];
			}
			if (model == null)
			{
				model = new CWAdvancePayment();

			}
			var json = JsonConvert.Serialize(new
			{
				success = true,
				Message = "查询成功",
				Data = model
			});
			return new ContentResult() { Content = json }
;
		}

		public ContentResult GetBodyList(string condition)
		{
			var list = CWAdvancePaymentDAL.GetBodyList(condition);
			var json = JsonConvert.Serialize(new
			{
				success = true,
				Message = "查询成功",
				totalCount = list.Count,
				root = list.ToList()
			});
			return new ContentResult() { Content = json };
		}

		/// <summary>
		/// Any opstatus other than "add" or "edit" is saved as a delete. After saving, the record
		/// is read back by GID so the client gets the stored state along with the save result.
		/// </summary>
		public ContentResult Save(String opstatus, string data)
		{
			var model = JsonConvert.Deserialize<CWAdvancePayment>(data);
			if (opstatus == "add")
			{
				model.DbOperationType = DbOperationType.Add;
				model.ModelUIStatus = "I";
				// A new number is drawn from the "0204" sequence, and the same value becomes GID,
				// LINKGID and BILLNO, so all three match on a new record. On edit, the GID sent by
				// the client is kept.
				model.GID = PubSysDAL.GetBillNo("0204");
				model.LINKGID = model.GID;
				model.BILLNO = model.GID;
			}
			else if (opstatus == "edit")
			{
				model.DbOperationType = DbOperationType.Edit;
				model.ModelUIStatus = "E";
			}
			else
			{
				model.DbOperationType = DbOperationType.Delete;
			}

			ModelObjectRepository repository = new ModelObjectRepository();
			var result = repository.Save(model);
			var jsonResponse = new JsonResponse()
			{
				Success = result.Success,
				Message = result.Message,
				Data = CWAdvancePaymentDAL.GetData(" GID='" + (model.GID ?? "").Replace("'", "''") + "'")
			};
			var json = JsonConvert.Serialize(jsonResponse);
			return new ContentResult() { Content = json };
		}


		/// <summary>
		/// Deserializes the posted record and hands it to ModelObjectDB.Delete along with USERID
		/// and true. Only the success flag and message are returned.
		/// </summary>
		public ContentResult Delete(string data, string USERID)
		{
			var model = JsonConvert.Deserialize<CWAdvancePayment>(data);
			ModelObjectDB db = new ModelObjectDB();
			var result = db.Delete(model, USERID, true);
			var jsonResponse = new JsonResponse()
			{
				Success = result.Success,
				Message = result.Message
			};
			var json = JsonConvert.Serialize(jsonResponse);
			return new ContentResult() { Content = json };
		}

		/// <summary>
		/// Wraps CreateDCVoucher and returns only its success flag and message as JSON.
		/// </summary>
		public ContentResult CreateVoucher(string VoucherDate, string UsdExrate, string User, string useRate, string data)
		{
			ModelObjectDB db = new ModelObjectDB();
			var result = CreateDCVoucher(VoucherDate, UsdExrate, User, useRate, data);
			var jsonResponse = new JsonResponse()
			{
				Success = result.Success,
				Message = result.Message
			};
			var json = JsonConvert.Serialize(jsonResponse);
			return new ContentResult() { Content = json };
		}

		/// <summary>
		/// Builds the voucher in memory first. Every failed lookup sets Success to false with a
		/// message but does not stop the building, so a later failure overwrites an earlier
		/// message. Nothing is written unless Success is still true at the end. The only early exit
		/// is missing DR/CR/DRFC/CRFC settings in cw_design.
		/// </summary>
		public static DBResult CreateDCVoucher(string VoucherDate, string UsdExrate, string User, string useRate, String fdata)
		{
			var model = JsonConvert.Deserialize<CWAdvancePayment>(fdata);
			DBResult db = new DBResult();
			db.Success = true;
			decimal amtExr = 0;
			List<CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems> vousList = new List<CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems>();
			// One GUID links the voucher header and both of its lines through ORDNO.
			string ordno = Guid.NewGuid().ToString();
			var cw_design = DAL.CwVouchersDAL.CwVouchersDAL.GetCwDesign();
			if (cw_design.DR == "" || cw_design.DR == null || cw_design.CR == "" || cw_design.CR == null || cw_design.DRFC == "" || cw_design.DRFC == null || cw_design.CRFC == "" || cw_design.CRFC == null)
			{
				db.Success = false;
				db.Message = "请先设置帐套信息,才能生成凭证！";
			}
			else
			{
				// drSum and crSum collect the rounded line amounts, and the header's AMTDR and
				// AMTCR are set from them. Both lines carry the same amount on opposite sides, so
				// the two totals come out equal.
				decimal drSum = Convert.ToDecimal(0), crSum = Convert.ToDecimal(0);
				int itemno = 1;
				CalbeRo.Areas.Import.Models.CwVouchers.CwVouchers newModle = new CalbeRo.Areas.Import.Models.CwVouchers.CwVouchers();
				var CwAccids = DAL.CwVouchersDAL.CwVouchersDAL.GetCwAccitems(model.BANKACCID);
				if (CwAccids.ACCID == "" || CwAccids.ACCID == null)
				{
					db.Success = false;
					db.Message = "单号:银行没有对应的财务科目！";
				}
				CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems mainItem = new CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems();
				//添加主科目信息
				mainItem.ACCID = CwAccids.ACCID;
				mainItem.ACCNAME = CwAccids.ACCNAME;
				mainItem.ORDNO = ordno;
				mainItem.BLNO = model.BILLNO;
				mainItem.EXPLAN = "预收付单号：" + model.BILLNO;
				mainItem.ITEMNO = itemno;
				mainItem.ISSYS = true;
				// The account's DC text "借" maps to "D" and "贷" maps to "C". For any other text,
				// no DC is assigned on this line.
				if (CwAccids.DC == "借")
				{
					mainItem.DC = "D";
				}
				else if (CwAccids.DC == "贷")
				{
					mainItem.DC = "C";
				}
				// FEETYPE "1" puts the bank line on the debit side, and "2" puts it on the credit
				// side. For any other FEETYPE, neither line gets amounts and both sums stay zero.
				if (model.FEETYPE == "1")
				{
					//应收
					if (model.CURRENCY == "RMB")
					{
						mainItem.AMTDR = Convert.ToDecimal(model.AMOUNT);
						mainItem.AMTCR = Convert.ToDecimal(0);
						mainItem.FCYCR = Convert.ToDecimal(0);
						mainItem.FCYDR = Convert.ToDecimal(0);
						mainItem.FCYEXRATE = Convert.ToDecimal(1);
						mainItem.FCYNO = "RMB";
						drSum += Convert.ToDecimal(model.AMOUNT);
					}
					else
					{
						// A non-RMB amount is converted with the record's own EXCHANGERATE when
						// useRate is "1", and with the UsdExrate request argument otherwise. For
						// example, AMOUNT 33.33 at rate 7.1 gives 236.643.
						if (useRate == "1")
						{
							amtExr = Convert.ToDecimal(model.AMOUNT) * Convert.ToDecimal(model.EXCHANGERATE);
						}
						else
						{
							amtExr = Convert.ToDecimal(model.AMOUNT) * Convert.ToDecimal(UsdExrate);
						}
						// Formatting with "0.00" rounds to two decimals (236.643 becomes 236.64).
						// The same rounded value goes into the running sum, so the header total
						// matches the line. The original foreign amount is kept in FCYDR, marked
						// "USD".
						mainItem.AMTDR = Convert.ToDecimal(amtExr.ToString("0.00"));
						mainItem.AMTCR = Convert.ToDecimal(0);
						mainItem.FCYCR = Convert.ToDecimal(0);
						mainItem.FCYDR = Convert.ToDecimal(model.AMOUNT);
						mainItem.FCYEXRATE = Convert.ToDecimal(model.EXCHANGERATE);
						mainItem.FCYNO = "USD";
						drSum += Convert.ToDecimal(amtExr.ToString("0.00"));
					}
				}
				else if (model.FEETYPE == "2")
				{
					//应付
					if (model.CURRENCY == "RMB")
					{
						mainItem.AMTDR = Convert.ToDecimal(0);
						mainItem.AMTCR = Convert.ToDecimal(model.AMOUNT);
						mainItem.FCYCR = Convert.ToDecimal(0);
						mainItem.FCYDR = Convert.ToDecimal(0);
						mainItem.FCYEXRATE = Convert.ToDecimal(1);
						mainItem.FCYNO = "RMB";
						crSum += Convert.ToDecimal(model.AMOUNT);
					}
					else
					{
						if (useRate == "1")
						{
							amtExr = Convert.ToDecimal(model.AMOUNT) * Convert.ToDecimal(model.EXCHANGERATE);
						}
						else
						{
							amtExr = Convert.ToDecimal(model.AMOUNT) * Convert.ToDecimal(UsdExrate);
						}
						mainItem.AMTDR = Convert.ToDecimal(0);
						mainItem.AMTCR = Convert.ToDecimal(amtExr.ToString("0.00"));
						mainItem.FCYCR = Convert.ToDecimal(model.AMOUNT);
						mainItem.FCYDR = Convert.ToDecimal(0);
						mainItem.FCYEXRATE = Convert.ToDecimal(model.EXCHANGERATE);
						mainItem.FCYNO = "USD";
						crSum += Convert.ToDecimal(amtExr.ToString("0.00"));
					}
				}
				// itemno numbers the lines in the order they are added: the bank line is 1 and the
				// counterpart line is 2.
				itemno++;
				vousList.Add(mainItem);
				//抓取相应的会计科目DR,CR
				string newBusiness = "";
				// The counterpart account code comes from cw_design. DR or DRFC is used for
				// FEETYPE "1", and CR or CRFC for "2", with the FC variant chosen when the
				// currency is not RMB.
				if (model.FEETYPE == "1")
				{
					if (model.CURRENCY == "RMB")
					{
						newBusiness = cw_design.DR;
					}
					else
					{
						newBusiness = cw_design.DRFC;
					}
				}
				else if (model.FEETYPE == "2")
				{
					if (model.CURRENCY == "RMB")
					{
						newBusiness = cw_design.CR;
					}
					else
					{
						newBusiness = cw_design.CRFC;
					}
				}
				var Business = DAL.CwVouchersDAL.CwVouchersDAL.GetCwAccitems(newBusiness);
				if (Business.ACCID == "")
				{
					db.Success = false;
					db.Message = "单号:" + model.BILLNO + "费用项目没有对应的财务科目！";
				}
				// The customer is looked up by name. Its FAPCODE is used on payable lines and its
				// FARCODE on receivable lines, and either one is stored as CORPID. An empty
				// CUSTOMERNAME skips the customer link and does not fail.
				var CustAccid = DAL.CwVouchersDAL.CwVouchersDAL.GetCustAccID(model.CUSTOMERNAME);
				CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems childItem = new CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems();
				//添加子科目信息
				childItem.ACCID = Business.ACCID;
				childItem.ACCNAME = Business.ACCNAME;
				childItem.ORDNO = ordno;
				childItem.BLNO = model.BILLNO;
				childItem.EXPLAN = Business.ACCNAME;
				childItem.ITEMNO = itemno;
				childItem.ISSYS = true;
				if (Business.DC == "借")
				{
					childItem.DC = "D";
				}
				else if (Business.DC == "贷")
				{
					childItem.DC = "C";
				}
				// The counterpart line always takes the side opposite the bank line: a debit when
				// FEETYPE is "2", a credit when it is "1". The amount is computed the same way as
				// for the bank line.
				if (model.FEETYPE == "2")
				{
					//应付
					if (model.CUSTOMERNAME != "")
					{
						if (CustAccid.FAPCODE == "")
						{
							db.Success = false;
							db.Message = "单号:客户没有设置对应的财务代码！";
						}
						else
						{
							childItem.CORPID = CustAccid.FAPCODE;
							childItem.CUSTOMERNAME = model.CUSTOMERNAME;
						}
					}
					if (model.CURRENCY == "RMB")
					{
						childItem.AMTDR = Convert.ToDecimal(model.AMOUNT);
						childItem.AMTCR = Convert.ToDecimal(0);
						childItem.FCYCR = Convert.ToDecimal(0);
						childItem.FCYDR = Convert.ToDecimal(0);
						childItem.FCYEXRATE = Convert.ToDecimal(1);
						childItem.FCYNO = "RMB";
						drSum += Convert.ToDecimal(model.AMOUNT);
					}
					else
					{
						if (useRate == "1")
						{
							amtExr = Convert.ToDecimal(model.AMOUNT) * Convert.ToDecimal(model.EXCHANGERATE);
						}
						else
						{
							amtExr = Convert.ToDecimal(model.AMOUNT) * Convert.ToDecimal(UsdExrate);
						}
						childItem.AMTDR = Convert.ToDecimal(amtExr.ToString("0.00"));
						childItem.AMTCR = Convert.ToDecimal(0);
						childItem.FCYCR = Convert.ToDecimal(0);
						childItem.FCYDR = Convert.ToDecimal(model.AMOUNT);
						childItem.FCYEXRATE = Convert.ToDecimal(model.EXCHANGERATE);
						childItem.FCYNO = "USD";
						drSum += Convert.ToDecimal(amtExr.ToString("0.00"));
					}
				}
				else if (model.FEETYPE == "1")
				{
					//应收
					if (model.CUSTOMERNAME != "")
					{
						if (CustAccid.FARCODE == "")
						{
							db.Success = false;
							db.Message = "单号:客户没有设置对应的财务代码！";
						}
						else
						{
							childItem.CORPID = CustAccid.FARCODE;
							childItem.CUSTOMERNAME = model.CUSTOMERNAME;
						}
					}
					if (model.CURRENCY == "RMB")
					{
						childItem.AMTDR = Convert.ToDecimal(0);
						childItem.AMTCR = Convert.ToDecimal(model.AMOUNT);
						childItem.FCYCR = Convert.ToDecimal(0);
						childItem.FCYDR = Convert.ToDecimal(0);
						childItem.FCYEXRATE = Convert.ToDecimal(1);
						childItem.FCYNO = "RMB";
						crSum += Convert.ToDecimal(model.AMOUNT);
					}
					else
					{
						if (useRate == "1")
						{
							amtExr = Convert.ToDecimal(model.AMOUNT) * Convert.ToDecimal(model.EXCHANGERATE);
						}
						else
						{
							amtExr = Convert.ToDecimal(model.AMOUNT) * Convert.ToDecimal(UsdExrate);
						}
						childItem.AMTDR = Convert.ToDecimal(0);
						childItem.AMTCR = Convert.ToDecimal(amtExr.ToString("0.00"));
						childItem.FCYCR = Convert.ToDecimal(model.AMOUNT);
						childItem.FCYDR = Convert.ToDecimal(0);
						childItem.FCYEXRATE = Convert.ToDecimal(model.EXCHANGERATE);
						childItem.FCYNO = "USD";
						crSum += Convert.ToDecimal(amtExr.ToString("0.00"));
					}
				}
				itemno++;
				vousList.Add(childItem);
				newModle.ORDNO = ordno;
				//添加凭证信息
				newModle.ACCYEAR = Convert.ToDateTime(VoucherDate).ToString("yyyy");
				newModle.ACCMONTH = Convert.ToDateTime(VoucherDate).ToString("MM");
				newModle.PREPARED = User;
				newModle.VOUDATE = Convert.ToDateTime(VoucherDate);
				newModle.VKNO = cw_design.TVW;
				newModle.AMTDR = drSum;
				newModle.AMTCR = crSum;
				CalbeRo.EntityDA.T_ALL_DA all_Da = new CalbeRo.EntityDA.T_ALL_DA();
				// The raw cw_design row is passed to getVOUNO, which returns the voucher number
				// for this year and month. VOUALLNO then joins year, month and VOUNO into one
				// string.
				System.Data.DataSet ccssi_ds = all_Da.GetAllSQL("SELECT top 1 * from cw_design");
				if (ccssi_ds == null)
				{
					db.Success = false;
					db.Message = "没有设置账套信息！";
				}
				newModle.VOUNO = DAL.CwVouchersDAL.CwVouchersDAL.getVOUNO(ccssi_ds, newModle.ACCYEAR, newModle.ACCMONTH);//单号
				newModle.VOUALLNO = newModle.ACCYEAR + newModle.ACCMONTH + newModle.VOUNO;
				newModle.ATTACHS = cw_design.AFFIXNO;
				newModle.FCY = "";
				newModle.QTY = "";
				newModle.VOUPROP = "";
				newModle.CHECKED = "";
				newModle.ENTERED = "";
				newModle.ERRMSG = "";
				newModle.ISDELETE = false;
				newModle.DELETEUSER = "";
				// The source record is scoped by its BILLNO, with quotes doubled, and passed to
				// InsertVoucher together with the table name.
				string limWhere = " AND BILLNO='" + (model.BILLNO ?? "").Replace("'", "''") + "'";
				// The voucher and its lines are inserted only if no earlier check failed. On that
				// path, the insert's own result replaces db and becomes the reply.
				if (db.Success)
				{
					db = DAL.CwVouchersDAL.CwVouchersDAL.InsertVoucher(newModle, vousList, "ch_fee_advance_payment", newModle.VOUALLNO, limWhere, User);
				}
			}
			return db;
		}
	}
}
