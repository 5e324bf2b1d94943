/*
 * Serves the list, form, save and delete endpoints for tyre account records, each returning a JSON
 * string inside a ContentResult. Every query passes ValreRelTyreAccDAL the session user ID plus
 * the user and org codes read from request cookies, so results depend on who is signed in. Writes
 * go through ModelObjectDB, with the database operation chosen from a status string sent by the
 * client. After a save, the record is read back by SerialNo and returned to the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc;
using CalbeRo.Areas.TruckMng.DAL.ValreRelTyreAcc;
using HcUtility.Comm;
using HcUtility.Core;
using Comm = CalbeRo.TruckMng.Comm;

namespace CalbeRo.Areas.TruckMng.Controllers
{
	/// <summary>
	/// 轮胎账号档案管理
	/// </summary>
    [JsonRequestBehavior]
	public class ValreRelTyreAccController : System.Web.Mvc.Controller
	{
		//
		// GET: /TruckMng/ValreRelTyreAcc/

		public ActionResult Index()
		{
			return View();
		}

		/// <summary>
		/// 页面添加/编辑界面
		/// </summary>
		/// <returns></returns>
		public ActionResult Edit()
		{
			return View();
		}

		/// <summary>
		/// 获取档案列表数据
		/// </summary>
		/// <param name="start"></param>
		/// <param name="limit"></param>
		/// <param name="sort"></param>
		/// <param name="condition"></param>
		/// <returns></returns>
		public ContentResult GetDataList(int start, int limit, string sort, string condition)
		{

			List<ValreRelTyreAcc> list = ValreRelTyreAccDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Comm.Cookie.CookieConfig.GetCookie_UserCode(Request), Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request), sort);
			// Paging happens in memory: the DAL returns every matching row and Skip/Take cuts the
			// page. For example, start 20 and limit 10 yield rows 20 to 29, while totalCount still
			// reports the full list size for the pager.
			var listCurrent = list.Skip(start).Take(limit);

			string strResult = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, data = listCurrent.ToList() });
			return new ContentResult { Content = strResult };
		}

		/// <summary>
		/// 获取表单数据
		/// </summary>
		public ContentResult GetData(string handle, string condition)
		{//handle:操作的类型
			ValreRelTyreAcc data = null;

			if (handle == HcActionType.edit)
			{
				var list = ValreRelTyreAccDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Comm.Cookie.CookieConfig.GetCookie_UserCode(Request), Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request), null);
				// Only the edit handle loads a record, and only the first matching row is used.
				if (list.Count > 0) data = list[0];
			}

			// For add, or for an edit whose condition matches nothing, an empty model is returned,
			// so the form always receives an object.
			if (data == null)
			{ data = new ValreRelTyreAcc(); }

			string strResult = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
			return new ContentResult { Content = strResult };
		}

		/// <summary>
		/// 提交表单
		/// </summary>
		public ContentResult Save(string opstatus, string data)
		{
			ValreRelTyreAcc modeldata = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<ValreRelTyreAcc>(data);

			//增加操作
			if (opstatus == HcActionType.add)
			{
				modeldata.DbOperationType = DbOperationType.Insert;
				// Only inserts take the org code from the cookie; updates keep whatever org code
				// the posted JSON carries.
				modeldata.OrgCode = Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request);
			}//修改操作
			else if (opstatus == HcActionType.edit)
			{
				modeldata.DbOperationType = DbOperationType.Update;
			}//删除操作
			else
			{
				// Any other opstatus, including null, is treated as a delete.
				modeldata.DbOperationType = DbOperationType.Delete;
			}
			ModelObjectDB objectdb = new ModelObjectDB();
			DBResult dbresult = objectdb.Save(modeldata, "");

            // Data is fetched by SerialNo whether or not dbresult reports success, so a failed
            // save still runs the lookup.
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message,
                Data = ValreRelTyreAccDAL.GetData("SerialNo=" + modeldata.SerialNo + "", Convert.ToString(Session["USERID"]), Comm.Cookie.CookieConfig.GetCookie_UserCode(Request), Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request))
            };
			return new ContentResult { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(jsonResponse) };
		}

		/// <summary>
		/// 删除
		/// </summary>
		public ContentResult Delete(string data)
		{
			ValreRelTyreAcc modeldata = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<ValreRelTyreAcc>(data);
			ModelObjectDB objectdb = new ModelObjectDB();
			// This endpoint calls ModelObjectDB.Delete directly instead of setting
			// DbOperationType, and it reads nothing back.
			DBResult dbresult = objectdb.Delete(modeldata);

			JsonResponse jsonResponse = new JsonResponse
			{
				Success = dbresult.Success,
				Message = dbresult.Message
			};
			return new ContentResult { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(jsonResponse) };
		}

		/// <summary>
		/// 获取车辆列表
		/// </summary>
		public ContentResult GetTruckNoList(string condition)
		{
			// Returns the whole truck list for the current user and org, without paging.
			List<ValreRelTyreAccRefValreRelTruck> list = ValreRelTyreAccDAL.GetTruckNoList(Convert.ToString(Session["USERID"]), Comm.Cookie.CookieConfig.GetCookie_UserCode(Request), Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request));
			
			string strResult = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = list.ToList() });
			return new ContentResult { Content = strResult };
		}
	}
}
