/*
 * Serves the workflow admin pages and answers workflow queries as JSON. Most lookups pass through
 * GetWorkFlowID, which resolves a workflow name to its first matching record for the user id read
 * from the request cookie. The step and business-number queries then use that record's GID with
 * WorkFlowDAL. Reset and "can change" checks return serialized text in a ContentResult. The other
 * queries return JsonResult objects, which carry a success flag and, when rows exist, a root list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.Areas.CommMng.Controllers
{
    [JsonRequestBehavior]
    public class WorkFlowController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// Hands the reset to WorkFlowDAL.WorkFlowReset and serializes its Resultmb. Only success,
        /// message and totalCount reach the client.
        /// </summary>
        public ContentResult WrokFlowReset(string WorkFlowName, string BSNO, string USERID)
        {
            Resultmb Resultmb = WorkFlowDAL.WorkFlowReset(WorkFlowName, BSNO, USERID);

            string json = JsonConvert.Serialize(new
            {
                success = Resultmb.Success,
                message = Resultmb.Message,
                totalCount = Resultmb.totalCount
            });
            return new ContentResult()
            {
                Content = json
            };
        }

        /// <summary>
        /// Takes the current user from the cookie and returns the first workflow row the DAL finds
        /// for that name and user, or null when the list is empty.
        /// </summary>
        public WorkFlowmb GetWorkFlowID(string WorkFlowName)
        {
            string USERID = Convert.ToString(CookieConfig.GetCookie_UserId(Request));
            var List = WorkFlowDAL.GetWorkFlowID(WorkFlowName, USERID);
            WorkFlowmb WorkFlowmb = null;
            if (List.Count > 0)
            {
                WorkFlowmb = List[0];
            }
            if (WorkFlowmb == null)
            {
                return null;
            }
            else
                return WorkFlowmb;
        }

        /// <summary>
        /// 获取工作流当前设置
        /// </summary>
        /// <param name="WorkFlowName"></param>
        /// <returns></returns>
        public JsonResult GetWorkFlowStep(string WorkFlowName)
        {
            string orgcode = Convert.ToString(CookieConfig.GetCookie_OrgCode(Request));
            string userid = Convert.ToString(CookieConfig.GetCookie_UserId(Request));

            var WorkFlow = GetWorkFlowID(WorkFlowName);
            // When no workflow matches, a null GID is still passed to the DAL, so that call
            // decides what a missing workflow returns.
            var List = WorkFlowDAL.GetWorkFlowStep(WorkFlow == null ? null : WorkFlow.GID, userid);
            // An empty step list gives success=false with no root or message, so the client gets
            // the same reply whether the workflow was not found or simply has no steps.
            if (List.Count == 0)
            {
                return Json(new
                {
                    success = false
                });
            }
            else
                return Json(new
                {
                    success = true,
                    root = List.ToList()
                });
        }

        /// <summary>
        /// Lists business numbers waiting at one step of the named workflow for the cookie user.
        /// </summary>
        public JsonResult GetWorkFlowBSNO(string WorkFlowName, string STEPNO)
        {
            string userid = Convert.ToString(CookieConfig.GetCookie_UserId(Request));
            var WorkFlow = GetWorkFlowID(WorkFlowName);
            string WorkFlowID = WorkFlow == null ? null : WorkFlow.GID;

            // The workflow-not-found case is reported with its own message, unlike the empty-list
            // case below.
            if (WorkFlowID == null)
            {
                return Json(new
                {
                    success = false,
                    message = "未找到相应工作流"
                });
            }
            else
            {
                // STEPNO arrives as text and goes through int.Parse, so a null or non-numeric
                // value such as "2a" throws instead of returning JSON; "2" becomes step 2.
                var List = WorkFlowDAL.GetWorkFlowBSNOList(WorkFlowID, int.Parse(STEPNO), userid);
                if (List.Count == 0)
                {
                    return Json(new
                    {
                        success = false
                    });
                }
                else
                    return Json(new
                    {
                        success = true,
                        root = List.ToList()
                    });
            }

        }

        public JsonResult GetBSNOWorkFlowState(string WORKFLOWID, string BSNO)
        {
            string userid = Convert.ToString(CookieConfig.GetCookie_UserId(Request));

            // Only null is rejected here; an empty string still goes on to the DAL query.
            if (WORKFLOWID == null)
            {
                return Json(new
                {
                    success = false
                });
            }
            else
            {
                var List = WorkFlowDAL.GetBSNOWorkFlow(WORKFLOWID, BSNO);
                if (List.Count == 0)
                {
                    return Json(new
                    {
                        success = false
                    });
                }
                else
                    return Json(new
                    {
                        success = true,
                        root = List.ToList()
                    });
            }

        }

        /// <summary>
        /// A step may be edited only when the DAL reports ChangeStep true. Otherwise the reply
        /// explains that businesses are still waiting for approval at this step and must be
        /// approved or fully withdrawn first.
        /// </summary>
        public ContentResult GetCanChange(string GID)
        {
            var CanChangemb = WorkFlowDAL.GetCanChange(GID);
            var Result = new Resultmb();
            if (!CanChangemb.ChangeStep)
            {
                Result.Success = false;
                Result.Message = "不能修改，还有业务等待此步骤审核，请将这些业务审核通过或完全撤回后再修改";
            }
            else
            {
                Result.Success = true;
            }
            // On success Message stays unset, so the serialized reply carries only Success=true
            // plus whatever a null message serializes to.
            var jsonResponse = new JsonResponse
            {
                Success = Result.Success,
                Message = Result.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse),
            };
        }

        /// <summary>
        /// Does the same check as GetCanChange, for moving a user's business type to a new
        /// workflow, but here the DAL returns a plain bool.
        /// </summary>
        public ContentResult GetCanChange_UserPath(string USERID, string TYPENO, string NewWorkFlowID)
        {
            var CanChange = WorkFlowDAL.GetCanChange_UserPath(USERID, TYPENO, NewWorkFlowID);
            var Result = new Resultmb();
            if (!CanChange)
            {
                Result.Success = false;
                Result.Message = "不能修改，还有业务等待此步骤审核，请将这些业务审核通过或完全撤回后再修改";
            }
            else
            {
                Result.Success = true;
            }
            var jsonResponse = new JsonResponse
            {
                Success = Result.Success,
                Message = Result.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse),
            };
        }
    }
}
