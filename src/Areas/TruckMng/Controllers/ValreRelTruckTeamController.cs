/*
 * Backs the truck team screens: listing teams, loading one truck record for editing, saving team
 * edits, and attaching a truck to a team or detaching it. Reads go through ValreRelTruckDAL and
 * load everything at once, with any paging done afterwards in memory. Writes go either through
 * ModelObjectRepository.SaveComm, which takes the changed rows and the deleted rows together, or
 * through UpdTeamTruck, which changes the team of one truck number. The user identity is taken
 * from the session and from cookies.
 */
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.Areas.TruckMng.DAL.ValreRelTruck;
using CalbeRo.Areas.TruckMng.Models.ValreRelTruck;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Mvc;
using System;
using CalbeRo.TruckMng.Comm.Cookie;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelTruckTeamController : Controller
    {
        //
        // GET: /TruckMng/ValreRelTruckTeam/

        public ActionResult Index()
        {
            return View();
        }



        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Sort is passed to the DAL, but start and limit are applied only after all teams are
            // loaded, and totalCount reports the size of the full list.
            List<ValreRelTruckTeam> List = ValreRelTruckDAL.GetTruckTeamList(condition, sort);
            IEnumerable<ValreRelTruckTeam> d = List.Skip(start).Take(limit);

            string r = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = List.Count, data = d.ToList() });
            return new ContentResult() { Content = r };
        }


        public ContentResult GetData(string handle, string condition)
        {
            ValreRelTruck model = null;

            if (handle == "edit")
            {
                // If the session holds no USERID, Convert.ToString turns it into an empty string
                // rather than null.
                List<ValreRelTruck> List = ValreRelTruckDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
                if (List.Count > 0)
                    model = List[0];
            }
            // When handle is not "edit" or nothing matches, a blank ValreRelTruck is returned
            // instead.
            if (model == null)
            {
                model = new ValreRelTruck();
            }

            string r = JsonConvert.Serialize(new { success = true, message = "查询成功", data = model });
            return new ContentResult() { Content = r };
        }

        /// <summary>
        /// 保存车队修改
        /// </summary>
        /// <param name="ProjectBody"></param>
        /// <param name="ProjectDelBody"></param>
        /// <returns></returns>
        public ContentResult Save(string ProjectBody, string ProjectDelBody)
        {
            // Both lists arrive as JSON arrays. Each is converted to ModelObject form so that
            // SaveComm can apply saves and deletions in one call and report a single result.
            List<ValreRelTruckTeam> itemList = JsonConvert.Deserialize<List<ValreRelTruckTeam>>(ProjectBody);
            List<ValreRelTruckTeam> DelList = JsonConvert.Deserialize<List<ValreRelTruckTeam>>(ProjectDelBody);

            ModelObjectRepository repository = new ModelObjectRepository();

            DBResult result = repository.SaveComm(ModelObjectConvert<ValreRelTruckTeam>.ToModelObjectList(itemList), ModelObjectConvert<ValreRelTruckTeam>.ToModelObjectList(DelList));

            ///JSON返回
            JsonResponse json = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(json) };
        }




        public ContentResult AddTeamTruck(string TEAMGID, string TRUCKNO)
        {
            // The DAL takes the truck number first and the team id second. Success is always
            // reported, and the number the DAL returns is passed back in totalCount.
            int count = ValreRelTruckDAL.UpdTeamTruck(TRUCKNO, TEAMGID);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = count, data = "" });
            return new ContentResult() { Content = result };
        }


        public ContentResult DelTeamTruck(string TRUCKNO)
        {

            // Detaching reuses the same update, with an empty team value in place of a team id.
            int count = ValreRelTruckDAL.UpdTeamTruck(TRUCKNO, "");


            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = count, data = "" });
            return new ContentResult() { Content = result };
        }


        public ContentResult GetTruckNoList(string condition)
        {
            // This list is not paged: all trucks for the session user, the cookie user code and
            // the organization, narrowed by condition, are returned.
            List<TruckSimplemb> List = ValreRelTruckDAL.GetTruckNoList(
           Convert.ToString(Session["USERID"]),
           CookieConfig.GetCookie_UserCode(Request),
           CookieConfig.GetCookie_OrgCode(Request),
            condition);

            string r = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = List.Count, data = List.ToList() });
            return new ContentResult() { Content = r };
        }
    }
}
