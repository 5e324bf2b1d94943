/*
 * Serves the OA workflow setup screens as an MVC controller: two actions return views, and the
 * rest exchange JSON with the client for workflow types, workflows, their steps and their user
 * paths. Read actions pass a filter to WorkFlowDAL, page the full result in memory where paging is
 * requested, and wrap it in an object with success, msg, total and rows. Write actions deserialize
 * JSON strings posted by the client into model objects and hand them to ModelObjectRepository,
 * ModelObjectDB or the DAL. They then return a JsonResponse carrying the success flag and message.
 * No state is kept between requests, and each action creates its own repository or DB object.
 */
using CalbeRo.Areas.OA.DAL.WorkFlow;
using CalbeRo.Areas.OA.Models.WorkFlow;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.OA.Controllers
{
    [JsonRequestBehavior]

    public class WorkFlowController : Controller
    {
        //
        // GET: /OA/WorkFlow/

        public ActionResult Index()
        {
            // Returns the default view with no model.
            return View();
        }


        public ActionResult Edit()
        {
            // Returns the default view with no model.
            return View();
        }

        /// <summary>
        /// 获取类型列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetTypeList(int start, int limit, string sort, string condition)
        {
            // The whole matching list is loaded and then paged here, so total is the unpaged
            // count. For example, 45 rows with start=20 and limit=10 give rows 21 to 30, with
            // total still 45.
            var res = WorkFlowDAL.GetTypeList(SqlCondition.Checked(condition));
            var ResList = res.Skip(start).Take(limit);//分页
            var json = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                total = res.Count,
                rows = ResList.ToList()
            });
            return new ContentResult() { Content = json };
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="ProjectBody"></param>
        /// <param name="ProjectDelBody"></param>
        /// <returns></returns>
        public ContentResult Save_Type(string ProjectBody, string ProjectDelBody)
        {
            // Both bodies are JSON arrays of WorkFlowTypemb: ProjectBody holds the rows to save
            // and ProjectDelBody the rows to delete.
            var data = JsonConvert.Deserialize<List<WorkFlowTypemb>>(ProjectBody);
            var delData = JsonConvert.Deserialize<List<WorkFlowTypemb>>(ProjectDelBody);
            ModelObjectRepository objRepository = new ModelObjectRepository();
            // Saved and deleted types go to SaveComm in a single call, and its success flag and
            // message are passed straight back to the client.
            HcUtility.Comm.DBResult result = objRepository.SaveComm(ModelObjectConvert<WorkFlowTypemb>.ToModelObjectList(data), ModelObjectConvert<WorkFlowTypemb>.ToModelObjectList(delData));

            var res = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(res) };
        }

        /// <summary>
        /// 获取WorkFlow列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetWorkFlowList(int start, int limit, string sort, string condition)
        {
            // Same in-memory paging as GetTypeList, so total counts every matching workflow, not
            // just the returned page.
            var res = WorkFlowDAL.GetWorkFlowList(SqlCondition.Checked(condition));
            var ResList = res.Skip(start).Take(limit);//分页
            var json = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                total = res.Count,
                rows = ResList.ToList()
            });
            return new ContentResult() { Content = json };
        }

        /// <summary>
        /// 获取获取对应Modle
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetWorkFlowData(string handle, string condition)
        {
            WorkFlowmb data = null;
            // Only the "edit" handle reads from the database. Any other handle, or an edit whose
            // condition matches nothing, falls through to an empty WorkFlowmb, so the client
            // always receives an object in res.
            if (handle == "edit")
            {
                data = WorkFlowDAL.GetWorkFlowData(SqlCondition.Checked(condition));
            }
            if (data == null)
            {
                data = new WorkFlowmb();
            }
            var json = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                res = data
            });
            return new ContentResult() { Content = json };
        }

        /// <summary>
        /// 获取获取对应Modle
        /// </summary>
        /// <param name="WorkFlowID"></param>
        /// <returns></returns>
        public ContentResult GetStepList(string WorkFlowID)
        {
            // Single quotes are doubled before the ID is placed in the SQL literal, and null
            // becomes an empty string; for example, ab'c yields WorkFlowID ='ab''c'.
            string condition = " WorkFlowID ='" + (WorkFlowID ?? "").Replace("'", "''") + "'";
            List<WorkFlowStepmb> res = WorkFlowDAL.GetStepList(condition);

            // Steps are returned unpaged, with total equal to the number of rows.
            var ResList = res;
            var json = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                total = res.Count,
                rows = ResList.ToList()
            });
            return new ContentResult() { Content = json };
        }
        /// <summary>
        /// Step model with an extra editstate string that starts as an empty string rather than
        /// null.
        /// </summary>
        public class WorkFlowstepeditmb : WorkFlowStepmb
        { 
          private string _editstate = string.Empty;
          public string editstate
          {
              get { return _editstate; }
              set { _editstate = value; }
          }
        }
        /// <summary>
        /// 获取获取对应Modle
        /// </summary>
        /// <param name="WorkFlowID"></param>
        /// <returns></returns>
        public ContentResult GetUserStateList(string WorkFlowID)
        {
            // The WorkFlowID itself is handed to the DAL as its condition argument, unlike
            // GetStepList, which builds a quoted clause.
            string condition = WorkFlowID;
            List<WorkFlowUserPathmb> res = WorkFlowDAL.GetUserStateList(condition);

            var ResList = res;
            var json = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                total = res.Count,
                rows = ResList.ToList()
            });
            return new ContentResult() { Content = json };
        }
        /// <summary>
        /// 获取获取对应Modle
        /// </summary>
        /// <param name="WorkFlowID"></param>
        /// <returns></returns>
        public ContentResult GetUserPathList(string WorkFlowID)
        {
            // Same shape as GetUserStateList, but the rows are read through GetUserPathList.
            string condition = WorkFlowID;
            List<WorkFlowUserPathmb> res = WorkFlowDAL.GetUserPathList(condition);

            var ResList = res;
            var json = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                total = res.Count,
                rows = ResList.ToList()
            });
            return new ContentResult() { Content = json };
        }

        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <param name="StepBody"></param>
        /// <param name="StepDel"></param>
        /// <returns></returns>
        public ContentResult SaveStep(string opstatus, string data,string StepBody,string StepDel)
        {
            WorkFlowmb Head = JsonConvert.Deserialize<WorkFlowmb>(data);
            var SetpAdd = JsonConvert.Deserialize<List<WorkFlowStepmb>>(StepBody);
            var SetpDel = JsonConvert.Deserialize<List<WorkFlowStepmb>>(StepDel);
            // When the head is flagged as default, SetDefaultStep runs for its TYPE and COMPANYID
            // before any step or head is written.
            if (Head.ISDEFAULT == "1")
            {

                WorkFlowDAL.SetDefaultStep(Head.TYPE, Head.COMPANYID);
            }
            // Posted steps are split by WORKFLOWID: an empty string marks a new step, and any
            // other value, including null (which fails the == "" test), goes to the update list.
            List<WorkFlowStepmb> SetpAddAdd = new List<WorkFlowStepmb>();
            List<WorkFlowStepmb> SetpUpdAdd = new List<WorkFlowStepmb>();
            if (SetpAdd != null)
            {
                foreach (var mb in SetpAdd)
                {
                    if (mb.WORKFLOWID == "")
                    {
                        SetpAddAdd.Add(mb);
                    }
                    else
                    {
                        SetpUpdAdd.Add(mb);
                    }

                }
            }
            
            WorkFlowStepmb Setpmb;
            if (SetpAdd != null)
            {
                // Each new step is inserted through the CommMng WorkFlowDAL with its WORKFLOWID,
                // AUDITOR, STEPNO and GROUPID.
                foreach (var mb in SetpAddAdd)
                {
                    Setpmb = mb;
                    CalbeRo.Areas.CommMng.Models.Resultmb insertResult = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.InsertStep(Setpmb.WORKFLOWID, Setpmb.AUDITOR, Setpmb.STEPNO, Setpmb.GROUPID);

                }
            }

            // opstatus chooses the head's database operation: "add" gives Insert with UI status I,
            // "edit" gives Edit with E, and any other value, null included, gives Delete with
            // ModelUIStatus left as deserialized.
            if (opstatus == "add")
            {
                Head.DbOperationType = DbOperationType.Insert;
                Head.ModelUIStatus = "I";
            }
            else if (opstatus == "edit")
            {
                Head.DbOperationType = DbOperationType.Edit;
                Head.ModelUIStatus = "E";
            }
            else
            {
                Head.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectRepository objRepository = new ModelObjectRepository();
            // The head is saved together with the whole posted step list, new and existing rows
            // alike, plus the deleted steps.
            DBResult result = objRepository.Save(Head, ModelObjectConvert<WorkFlowStepmb>.ToModelObjectList(SetpAdd), ModelObjectConvert<WorkFlowStepmb>.ToModelObjectList(SetpDel));


            // The response reloads the workflow by GID, with quotes doubled, so the client gets
            // the stored head back in Data.
            var response = new JsonResponse { Success = result.Success, Message = result.Message,Data = WorkFlowDAL.GetWorkFlowData("GID='"+(Head.GID ?? "").Replace("'", "''")+"'")  };

            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 删除工作流
        /// </summary>
        /// <param name="data"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public ContentResult DeleteWorkFlow(string data,string USERID)
        {
            WorkFlowmb mb = JsonConvert.Deserialize<WorkFlowmb>(data);
            string WorkFlowid = mb.GID;
            // A workflow that still has rows in use is refused with an error message before any
            // delete runs.
            List<WorkFlow_Usingmb> reslist = WorkFlowDAL.GetWorkFlowInUsingList(WorkFlowid);
            if (reslist.Count > 0)
            {
                var resp = new JsonResponse { Success = false, Message = "该工作流有未完结的审批，不能删除！" };
                return new ContentResult() { Content = JsonConvert.Serialize(resp) };
            }
            string safeWorkFlowid = (WorkFlowid ?? "").Replace("'", "''");
            ModelObjectDB ModelObjectDB = new ModelObjectDB();
            // Deletes the head for USERID and also runs two statements that remove the workflow's
            // WorkFlow_step and workflow_UserPath rows, both keyed on the quote-escaped GID.
            DBResult result = ModelObjectDB.Delete(mb,USERID,true, "delete from WorkFlow_step where workflowid = '" + safeWorkFlowid + "'", "delete from workflow_UserPath where workflowid = '" + safeWorkFlowid + "'");
             
            var response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        public ContentResult SaveUserPath(string WORKFLOWTYPENO,string WORKFLOWID,string USERIDList)
        {
            // Passes the type number, workflow ID and user ID list straight to the DAL and maps
            // its Resultmb into a JsonResponse.
            Resultmb result = WorkFlowDAL.SaveUserPath(WORKFLOWTYPENO, WORKFLOWID, USERIDList);
            var response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };


        }
        public ContentResult DelUserPath(string WORKFLOWTYPENO, string WORKFLOWID, string USERIDList)
        {
            // Counterpart of SaveUserPath: it removes the listed users from the path through
            // DelUserPath, using the same arguments and response shape.
            Resultmb result = WorkFlowDAL.DelUserPath(WORKFLOWTYPENO, WORKFLOWID, USERIDList);
            var response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }
    }




}
