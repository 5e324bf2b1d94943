/*
 * Serves the JSON endpoints behind a tyre record list page and its edit form. Every data read is
 * scoped by the session's USERID plus the user code and organisation code read from cookies, so
 * each caller sees only what the DAL allows for that user and organisation. Saves and deletes go
 * through ModelObjectDB, with the operation chosen from a client status string. TyreJhGd runs the
 * stored procedure sMsTyreJhGd, and GetTruckNoList feeds a truck dropdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Comm.Cookie;
using HcUtility.Core;
using CalbeRo.Areas.TruckMng.Models.ValreRelTyreWx;

using CalbeRo.Areas.TruckMng.DAL.ValreRelTyreWx;
using CalbeRo.Areas.RptMng.Comm;

using CalbeRo.Areas.CommMng.DAL;
using HcUtility.Comm;


namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelTyreWxController : Controller
    {
        // -------------- Page Func Begin ------------------
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        // 轮胎维修列表
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL returns every matching row and paging happens here in memory; for example,
            // start=20 and limit=10 yield rows 21–30, while TotalCount still reports the full list
            // size so the grid can draw its pager.
            List<ValreRelTyreWx> datalist = ValreRelTyreWxDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            IEnumerable<ValreRelTyreWx> query = datalist.Skip(start).Take(limit);
            string strJson = JsonConvert.Serialize(new { Success = true, Message = "查询成功", TotalCount = datalist.Count, Data = query.ToList() });
            return new ContentResult { Content = strJson };
        }
        // 获取一条记录
        public ContentResult GetData(string handle, string condition)
        {
            ValreRelTyreWx data = null;
            // Only "edit" triggers a lookup, and only the first match is used. Any other handle,
            // or an edit whose condition matches nothing, falls through to a blank record so the
            // form opens with default values.
            if (handle == "edit")
            {
                List<ValreRelTyreWx> datalist = ValreRelTyreWxDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
                if (datalist.Count > 0) data = datalist[0];
            }
            if (data == null)
            {
                data = new ValreRelTyreWx();
            }
            string strJson = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = data });    
            return new ContentResult { Content = strJson };
        }
        public ContentResult Save(string opstatus, string data)
        {
            ValreRelTyreWx o = JsonConvert.Deserialize<ValreRelTyreWx>(data);
            // The status string picks the database operation: "add" inserts, "edit" modifies, and
            // any other value, including null, deletes.
            if (opstatus == "add")  // 新增
            {
                o.DbOperationType = DbOperationType.ADD;
                // OrgCode is stamped from the cookie only on insert, so a modify keeps whatever
                // organisation code the client sends in the JSON.
                o.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
            }
            else if (opstatus == "edit")  // 修改
            {
                o.DbOperationType = DbOperationType.MODIFY;
            }
            else
            {
                o.DbOperationType = DbOperationType.DELETE;
            }
            ModelObjectDB db = new ModelObjectDB();
            // After the save, the record is read back by SerialNo with the same user and
            // organisation scope, so the client receives the stored state rather than its own
            // submission.
            DBResult result = db.Save(o, "");
            // build JSON
            JsonResponse resp = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = ValreRelTyreWxDAL.GetData("SerialNo=" + o.SerialNo, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request))
            };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }

        public ContentResult Delete(string data)
        {
            ValreRelTyreWx o = JsonConvert.Deserialize<ValreRelTyreWx>(data);
            ModelObjectDB db = new ModelObjectDB();
            // Delete receives the whole deserialized object and does not change its
            // DbOperationType.
            DBResult result = db.Delete(o);

            JsonResponse resp = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }
        // 轮胎进换胎
        public ContentResult TyreJhGd(string data)
        {
            ValreRelTyreWx model = JsonConvert.Deserialize<ValreRelTyreWx>(data);

            // The parameter names and types here must match the stored procedure's signature.
            // SerialNo is passed as a decimal, and the user code and name come from cookies rather
            // than the request body.
            List<CustomDbParamter> ps = new List<CustomDbParamter>();
            // 参数		
            CustomDbParamter p1 = new CustomDbParamter();
            p1.ParameterName = "@ps_SerialNo";
            p1.DbType = DbType.Decimal;
            p1.Direction = ParameterDirection.Input;
            p1.Value = model.SerialNo;
            ps.Add(p1);

            CustomDbParamter p2 = new CustomDbParamter();
            p2.ParameterName = "@ps_UserCode";
            p2.DbType = DbType.String;
            p2.Direction = ParameterDirection.Input;
            p2.Value = CookieConfig.GetCookie_UserCode(Request);
            ps.Add(p2);

            CustomDbParamter p3 = new CustomDbParamter();
            p3.ParameterName = "@ps_UserName";
            p3.DbType = DbType.String;
            p3.Direction = ParameterDirection.Input;
            p3.Value = CookieConfig.GetCookie_UserName(Request);
            ps.Add(p3);

            // 调用方法
            DBDataSetResult result = PubSysDAL.GetMsSqlPrcDataSet("sMsTyreJhGd", ps, "Result_Set");
            string json = RptHelper.GetRptJsonResult(result, "Result_Set");
            return new ContentResult { Content = json };
        }
        // 获取下拉列表数据(主车） 
        public ContentResult GetTruckNoList(string condition)
        {
            // The truck list is filtered only by the current user and organisation.
            List<ValreRelTyreWxRefValreRelTruck> datalist = ValreRelTyreWxDAL.GetTruckNoList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
          
            string strJson = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = datalist.ToList() });
            return new ContentResult { Content = strJson };
        }


     
    }
    
}
