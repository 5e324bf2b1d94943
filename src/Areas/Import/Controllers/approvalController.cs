/*
 * Serves an approval record screen as JSON. The list endpoints forward their filter to approvalDAL
 * and page the rows in memory. GetData supplies the edit form, and Save and Delete persist through
 * ModelObjectDB. Save also calls SetCompany with the record's gid and company after the save.
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.Import.DAL.approval;
using CalbeRo.Areas.Import.Models.approval;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.Import.Controllers
{
	[JsonRequestBehavior]
	public class approvalController : Controller
	{
		//
		// GET: /Import/approval/
		public ActionResult Index()
		{
			return View();
		}

		public ActionResult Edit()
		{
			return View();
		}

		/// <summary>
		/// The sort argument is passed to the DAL along with the condition. Paging then happens in
		/// memory, and totalCount is the count before paging.
		/// </summary>
		public ContentResult GetDataList(int start, int limit, string sort, string condition)
		{
			var list = approvalDAL.GetDataList(condition, sort);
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
		/// Only handle "edit" queries, with no sort, and takes the first row. Otherwise an empty
		/// model is returned, so Data is never null.
		/// </summary>
		public ContentResult GetData(string handle, string condition)
		{
			approvalmb model = null;
			if (handle == "edit")
			{
				var list = approvalDAL.GetDataList(condition, "");
				if (list.Count > 0) model = list[0];
			}
			if (model == null)
			{
				model = new approvalmb();

			}
			var json = JsonConvert.Serialize(new
			{
				success = true,
				Message = "查询成功",
				Data = model
			});
			return new ContentResult() { Content = json };
		}
		/// <summary>
		/// Pages the GetUsing rows in memory, and totalCount reports the full count.
		/// </summary>
		public ContentResult GetUsing(int start, int limit, string sort, string condition)
		{
			var list = approvalDAL.GetUsing(condition);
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
		/// On "add", gid comes from the "0203" sequence. Any opstatus other than add or edit is
		/// saved as a delete. SetCompany runs after the response data has been read back, and it
		/// runs whether or not the save succeeded.
		/// </summary>
		public ContentResult Save(String opstatus, string data)
		{
			var model = JsonConvert.Deserialize<approvalmb>(data);
			if (opstatus == "add")
			{
				model.DbOperationType = DbOperationType.Add;
				model.gid = PubSysDAL.GetBillNo("0203");
			}
			else if (opstatus == "edit")
			{
				model.DbOperationType = DbOperationType.Edit;
			}
			else
			{
				model.DbOperationType = DbOperationType.Delete;
			}

			ModelObjectDB repository = new ModelObjectDB();
			var result = repository.Save(model, "");
			var jsonResponse = new JsonResponse()
			{
				Success = result.Success,
				Message = result.Message,
				Data = approvalDAL.GetData("a.gid='" + (model.gid ?? "").Replace("'", "''") + "'")
			};
			approvalDAL.SetCompany(model.gid,model.company);
			var json = JsonConvert.Serialize(jsonResponse);
			return new ContentResult() { Content = json };
		}

		/// <summary>
		/// Deletes the posted record through ModelObjectDB and returns only the success flag and
		/// message.
		/// </summary>
		public ContentResult Delete(string data)
		{
			var model = JsonConvert.Deserialize<approvalmb>(data);
			ModelObjectDB db = new ModelObjectDB();
			var result = db.Delete(model);
			var jsonResponse = new JsonResponse()
			{
				Success = result.Success,
				Message = result.Message
			};
			var json = JsonConvert.Serialize(jsonResponse);
			return new ContentResult() { Content = json };
		}


	}
}
